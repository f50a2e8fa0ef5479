/*
 * Oscillates an object around its starting local position with a sine wave.
 */
using UnityEngine;

public class Sway : MonoBehaviour
{
    public float offset;

    Vector2 origin;

    public float sway_x = 1f;
    public float sway_y = 1f;
    public float speed = 1f;

    
    void Start()
    {
        origin = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        float x = origin.x + Mathf.Sin(Time.time * speed + offset) * sway_x;
        // The same sine drives both axes, so the motion runs back and forth along a straight line.
        // The period is 2π / speed, and offset shifts the phase.
        float y = origin.y + Mathf.Sin(Time.time * speed + offset) * sway_y;

        transform.localPosition = new Vector3(x, y, 0);
    }
}
