/*
 * Counts the player's air down by each step's deltaTime from maxOxygen, refills it on PickUp, and
 * at zero destroys the player and hands Scoring the seconds since the level loaded, with the board
 * text to fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class OxygenManagement : MonoBehaviour
{
    public float maxOxygen;
    public Scoring scoring;
    public Text highscores;
    private float oxygen; // seconds of air left

    void Start()
    {
        oxygen = maxOxygen;
    }

    void FixedUpdate()
    {
        oxygen -= Time.deltaTime;
        if (oxygen <= 0)
        {
            Death();
        }
    }

    public void PickUp()
    {
        oxygen = maxOxygen;
    }

    // the score is the seconds survived
    public void Death()
    {
        Destroy(gameObject);
        scoring.StartScores(Time.timeSinceLevelLoad, highscores);
    }
}
