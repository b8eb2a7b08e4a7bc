using UnityEngine;

public class Follower : MonoBehaviour
{
    // the player steals this innocent's oxygen pack
    void FollowerDeath()
    {
        PlayerControl player = FindObjectOfType<PlayerControl>();
        player.Steal();
        player.GetComponent<OxygenManagement>().PickUp();
        Destroy(gameObject);
    }
}
