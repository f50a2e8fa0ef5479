/*
 * Player controller that starts at the bottom centre of the view and moves left or right from
 * touch or arrow-key input. Horizontal speed rises with each caught piece and falls with each miss
 * or hazard hit, clamped between base_speed and max_speed. The first movement after the menu
 * closes hides the hints and starts the Spawner. Restart puts the player back into the waiting
 * state.
 */
using UnityEngine;

public class EricPosition : MonoBehaviour
{
    public bool activated;

    public GameObject instructions;
    public GameObject arrowl, arrowr;

    /// <summary>
    /// Pixel x that splits the screen into left-touch and right-touch halves.
    /// </summary>
    private int half_screen;
    private float left_x, right_x;
    private SpriteRenderer sr;
    private AudioEffects ae;

    public Score score;
    public Health health;
    public GameObject menu;

    public float base_speed = 1f;
    public float speed_gain_per_chex = 0.5f;
    public float speed_lost_per_miss = 0.8f;
    public float max_speed = 10f;
    public float move_speed = 1f;

    /// <summary>
    /// Cleared by Restart for 0.1 s, which blocks both activation and sprite flipping so the
    /// restart input cannot begin a new run at once.
    /// </summary>
    bool allow_activation = true;

    void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        ae = FindObjectOfType<AudioEffects>();

        // Viewport (0.5, 0) at depth 10 is the bottom centre of the camera view.
        Vector2 start = Camera.main.ViewportToWorldPoint(new Vector3(.5f, 0, 10));
        transform.position = start;

        half_screen = Screen.width / 2;
        left_x = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 10)).x;
        right_x = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 10)).x;

        move_speed = base_speed;
    }

    // Update is called once per frame
    void Update()
    {        
        if(Input.touches.Length > 0)
        {
            Touch t = Input.GetTouch(0);

            // Only the first touch counts. Its side of the screen picks the direction.
            if (t.position.x < half_screen)
            {
                Activated();
                transform.Translate(-Vector3.right * move_speed * Time.deltaTime);
                    
                // If the move crossed the view edge, the same step is undone, so the player stops
                // at left_x or right_x.
                if (transform.position.x < left_x)
                    transform.Translate(Vector3.right * move_speed * Time.deltaTime);
                
                Flip(true);
            }
            else if (Input.GetTouch(0).position.x >= half_screen)
            {
                Activated();
                transform.Translate(Vector3.right * move_speed * Time.deltaTime);

                if (transform.position.x > right_x)
                    transform.Translate(-Vector3.right * move_speed * Time.deltaTime);
                
                Flip(false);
            }
        }
        else if(Input.GetKey(KeyCode.LeftArrow))
        {
            Activated();
            transform.Translate(-Vector3.right * move_speed * Time.deltaTime);

            if (transform.position.x < left_x)
                transform.Translate(Vector3.right * move_speed * Time.deltaTime);

                Flip(true);
        }
        else if(Input.GetKey(KeyCode.RightArrow))
        {
            Activated();
            transform.Translate(Vector3.right * move_speed * Time.deltaTime);

            if (transform.position.x > right_x)
                transform.Translate(-Vector3.right * move_speed * Time.deltaTime);

            Flip(false);
        }             
    }

    void Activated()
    {
        // Activation needs the menu hidden, no run in progress and the post-restart delay passed.
        if (menu.activeSelf || activated || !allow_activation)
            return;
        
        FindObjectOfType<Spawner>().active = true;
        activated = true;
        instructions.SetActive(false);
        arrowl.SetActive(false);
        arrowr.SetActive(false);
    }

    void LateRestart()
    {
        allow_activation = true;
    }

    public void Restart()
    {        
        transform.position = new Vector3(0, transform.position.y, 0);
        activated = false;
        instructions.SetActive(true);
        arrowl.SetActive(true);
        arrowr.SetActive(true);
        move_speed = base_speed;
        // Runs while allow_activation is still true, so the player really faces right before flips
        // are blocked.
        Flip(false);
        allow_activation = false;
        // LateRestart re-enables activation 0.1 s later.
        Invoke("LateRestart", .1f);
    }

    void Flip(bool left)
    {
        // Mirrors by the sign of the x scale and keeps its size.
        if (!allow_activation)
            return;

        float abs_x = Mathf.Abs(transform.localScale.x);
        transform.localScale = new Vector3((left ? -1 : 1) * abs_x, transform.localScale.y, transform.localScale.z);
    }

    public void GotChex()
    {
        score.PlusOne();
        ae.PlayCrunch();
        // With base 1, gain 0.5 and max 10, the cap is reached after 18 catches (1 + 18 × 0.5).
        move_speed += speed_gain_per_chex;

        if (move_speed > max_speed)
            move_speed = max_speed;
    }

    public void MissedChex()
    {
        // With a loss of 0.8, a speed of 1.5 drops to 0.7 and is clamped back to base_speed 1.
        move_speed -= speed_lost_per_miss;

        if (move_speed < base_speed)
            move_speed = base_speed;
    }

    public void GotDust()
    {
        ae.PlayGag();
        health.Damage();
        move_speed -= speed_lost_per_miss;

        if (move_speed < base_speed)
            move_speed = base_speed;
    }
}
