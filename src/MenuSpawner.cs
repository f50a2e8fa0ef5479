/*
 * Background spawner for the title menu. A countdown creates a decorative piece every
 * time_between_chex seconds at a random x between two anchors, with random spin and fall speed
 * added to the prefab's values. StartGame loads the scene at build index 1.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class MenuSpawner : MonoBehaviour
{
    public GameObject chex_prefab;

    public Transform spawn_x_left;
    public Transform spawn_x_right;
    public float spawn_offset = 0;
    public float time_between_chex = 1;

    public int rotation_range = 20;
    public int speed_range = 20;

    /// <summary>
    /// Starts at zero, so the first piece appears on the first frame.
    /// </summary>
    float timer;
    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        if(timer <= 0)
        {
            timer = time_between_chex;

            SpawnChex();
        }
    }

    void SpawnChex()
    {
        Transform t = Instantiate(chex_prefab, transform).transform;

        t.position = new Vector3(Random.Range(spawn_x_left.position.x, spawn_x_right.position.x),
            transform.position.y + spawn_offset, 0);

        // The integer Random.Range excludes its upper bound, so the angle is 0, 90 or 180 degrees.
        t.localEulerAngles = new Vector3(0, 0, 90 * Random.Range(0, 3));

        MenuChex mc = t.GetComponent<MenuChex>();

        // The integer range runs from -rotation_range to rotation_range - 1, and the value is
        // added to the prefab's setting.
        mc.rotate_speed += Random.Range(-rotation_range, rotation_range);
        mc.fall_speed += Random.Range(-speed_range, speed_range);
    }

    public void StartGame()
    {
        SceneManager.LoadScene(1);
    }
}
