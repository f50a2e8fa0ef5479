/*
 * Loops a renderer through the sprites array, advancing one frame every seconds_per_frame seconds
 * while active is set.
 */
using UnityEngine;

public class SpriteAnimator : MonoBehaviour
{
    public Sprite[] sprites;
    public bool active = true;
    public float seconds_per_frame = 1;

    float timer;
    int cur_sprite;

    SpriteRenderer sr;

    private void Awake()
    {
        timer = seconds_per_frame;
        sr = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!active)
            return;

        timer -= Time.deltaTime;
        if(timer <= 0)
        {
            timer = seconds_per_frame;
            NextFrame();
        }
    }

    void NextFrame()
    {
        // Starts from index 0, so the first change shows sprites[1], and the index wraps to 0
        // after the last sprite.
        cur_sprite++;
        if (cur_sprite >= sprites.Length)
            cur_sprite = 0;

        sr.sprite = sprites[cur_sprite];
    }

}
