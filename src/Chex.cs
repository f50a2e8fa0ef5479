/*
 * Falling cereal piece that shows a random sprite and moves each frame at the Spawner's current
 * move_speed. Its first trigger contact while active decides its fate: touching the player scores
 * and removes it, and touching the floor counts a miss and leaves it lying for floor_decay_time
 * seconds.
 */
using UnityEngine;

public class Chex : MonoBehaviour
{
    public Sprite[] sprites;

    private Spawner spawner;
    public bool active = true;
    public float floor_decay_time = 10f;
    
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Length)];
        spawner = FindObjectOfType<Spawner>();        
    }

    // Update is called once per frame
    void Update()
    {
        if(active)
            transform.Translate(-Vector3.up * spawner.move_speed * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(active && collision.tag == "Eric")
        {
            collision.GetComponent<EricPosition>().GotChex();
            Destroy(gameObject);
        }
        else if(active && collision.tag == "Floor")
        {
            FindObjectOfType<EricPosition>().MissedChex();
            // Clearing active stops the fall and makes later contacts be ignored, so one piece can
            // be counted as a miss only once.
            active = false;
            Destroy(gameObject, floor_decay_time);
        }
    }
}
