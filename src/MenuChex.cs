using UnityEngine;
using UnityEngine.UI;

public class MenuChex : MonoBehaviour
{
    public Sprite[] sprites;
    public float rotate_speed = 90;
    public float fall_speed = 2;
    public int kill_time = 60;

    // Start is called before the first frame update
    void Start()
    {
        // Menu pieces are removed after kill_time seconds whether or not they are still on screen.
        Destroy(gameObject, kill_time);

        GetComponent<Image>().sprite = sprites[Random.Range(0, sprites.Length)];
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(-Vector3.up * fall_speed * Time.deltaTime);
        transform.Rotate(Vector3.forward * rotate_speed * Time.deltaTime);
    }
}
