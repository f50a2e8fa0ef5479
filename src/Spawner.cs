/*
 * Creates falling cereal pieces and hazards while active. Each frame it picks a difficulty level
 * from the current score, takes that level's fall speed and spawn intervals from parallel arrays,
 * and runs two independent countdowns. Falling objects read move_speed every frame, so a level
 * change also speeds up pieces already falling.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public bool active = false;

    public GameObject chex_prefab;
    public GameObject dust_prefab;

    public Transform spawn_anchor;
    public Transform spawn_left_anchor;
    public Transform spawn_right_anchor;

    Score score;

    public float move_speed = 2;
    public float chex_spawn_rate = 1f;
    public float dust_spawn_rate = 1f;

    public float[] move_speeds;
    public float[] chex_spawn_rates;
    public float[] dust_spawn_rates;

    public int[] level_thresholds;

    /// <summary>
    /// The first hazard waits 3 s after spawning starts, while the first piece appears at once.
    /// </summary>
    float dust_timer = 3f;
    float chex_timer = 0;
    float spawn_y, spawn_x_left, spawn_x_right;

    // Start is called before the first frame update
    void Start()
    {
        score = FindObjectOfType<Score>();
        spawn_y = spawn_anchor.position.y;
        spawn_x_left = spawn_left_anchor.position.x;
        spawn_x_right = spawn_right_anchor.position.x;
    }

    // Update is called once per frame
    void Update()
    {
        if (!active)
            return;

        int level = 0;
        // Level is one more than the last threshold reached. With thresholds {10, 25} and a score
        // of 12, level is 1. The speed and rate arrays therefore need one more entry than
        // level_thresholds.
        for(int i = 0;i < level_thresholds.Length;i++)
        {
            if(score.score >= level_thresholds[i])
            {
                level = i + 1;
            }
        }
        move_speed = move_speeds[level];
        chex_spawn_rate = chex_spawn_rates[level];
        dust_spawn_rate = dust_spawn_rates[level];

        chex_timer -= Time.deltaTime;
        if(chex_timer <= 0) 
        {
            SpawnChex();
            // The next gap is uniform between 0 and the rate, so the rate is the longest possible
            // wait.
            chex_timer = Random.Range(0, chex_spawn_rate);
        }

        dust_timer -= Time.deltaTime;
        if(dust_timer <= 0)
        {
            SpawnDust();
            dust_timer = Random.Range(0, dust_spawn_rate);
        }
    }

    void SpawnChex()
    {
        Chex c = Instantiate(chex_prefab, transform).GetComponent<Chex>();

        c.transform.position = new Vector3(Random.Range(spawn_x_left, spawn_x_right),
            spawn_y, 0);

        // The angle is 0, 90 or 180 degrees, because the integer upper bound is excluded.
        c.transform.localEulerAngles = new Vector3(0, 0, 90 * Random.Range(0, 3));
    }

    void SpawnDust()
    {
        Dust d = Instantiate(dust_prefab, transform).GetComponent<Dust>();

        d.transform.position = new Vector3(Random.Range(spawn_x_left, spawn_x_right),
            spawn_y, 0);

        d.transform.localEulerAngles = new Vector3(0, 0, 90 * Random.Range(0, 3));
    }
}
