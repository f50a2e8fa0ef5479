/*
 * Falling hazard that moves like a cereal piece at the Spawner's speed. Touching the player
 * triggers the damage path and removes it. Landing on the floor only stops it and removes it
 * later, with no penalty.
 */
using UnityEngine;

public class Dust : MonoBehaviour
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
        if (active)
            transform.Translate(-Vector3.up * spawner.move_speed * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (active && collision.tag == "Eric")
        {
            collision.GetComponent<EricPosition>().GotDust();           
            Destroy(gameObject);
        }
        else if (active && collision.tag == "Floor")
        {
            // Stops movement and blocks any further trigger reaction before the delayed removal.
            active = false;
            Destroy(gameObject, floor_decay_time);
        }
    }
}
