/*
 * Keeps an object bobbing above its starting height and turned toward the main camera.
 */
using UnityEngine;

public class TextHover : MonoBehaviour
{
    public Transform cam;
    public Transform text;
    private float startY;

    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main.transform;
        startY = transform.position.y;
    }

    void Update()
    {

    }

    void FixedUpdate()
    {
        transform.position = new Vector3(
            transform.position.x,
            startY + Mathf.PingPong(Time.time, 1) / 2,
            transform.position.z);

        transform.LookAt(cam.position);
    }
}
