/*
 * Holds the score and draws it with four digit renderers plus a rollover renderer. PlusOne and
 * Restart are the only ways the score changes here, besides the Space key, and each one redraws at
 * once.
 */
using UnityEngine;

public class Score : MonoBehaviour
{
    public int score;

    public Sprite dash;
    public Sprite[] num_sprites;
    public Sprite[] rollover_sprites;

    public SpriteRenderer oness;
    public SpriteRenderer tenss;
    public SpriteRenderer hundredss;
    public SpriteRenderer thousandss;
    public SpriteRenderer rollovers;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Keyboard shortcut that adds a point directly.
        if(Input.GetKeyDown(KeyCode.Space))
        {
            PlusOne();
        }
    }

    public void PlusOne()
    {
        score++;
        DisplayScore();
    }

    public void Restart()
    {
        score = 0;
        DisplayScore();
    }

    void DisplayScore()
    {
        int num = score;

        // Splits off the lowest four decimal digits. The thousands digit uses % 10, so it wraps at
        // 10000.
        int ones = num % 10;
        num /= 10;
        int tens = num % 10;
        num /= 10;
        int hundreds = num % 10;
        num /= 10;
        int thousands = num % 10;

        oness.sprite = num_sprites[ones];
        tenss.sprite = num_sprites[tens];
        hundredss.sprite = num_sprites[hundreds];
        thousandss.sprite = num_sprites[thousands];

        // Leading places show a dash. A score of 47 reads dash, dash, 4, 7, and a score of 0 is
        // all dashes.
        if (score < 1000)
            thousandss.sprite = dash;
        if (score < 100)
            hundredss.sprite = dash;
        if (score < 10)
            tenss.sprite = dash;
        if (score < 1)
            oness.sprite = dash;

        // Marks each 10000 passed. For 12345 the digits show 2345 and rollover_sprites[0] is used.
        // Every score from 30000 up uses index 2.
        if (score <= 9999)
            rollovers.sprite = null;
        else if (score <= 19999)
            rollovers.sprite = rollover_sprites[0];
        else if (score <= 29999)
            rollovers.sprite = rollover_sprites[1];
        else
            rollovers.sprite = rollover_sprites[2];
    }
}
