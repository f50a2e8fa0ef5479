/*
 * Tracks three lives, shows them as three full or empty icons, and triggers the pause menu's
 * game-over flow when the count reaches zero.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    public SpriteRenderer health1;
    public SpriteRenderer health2;
    public SpriteRenderer health3;

    public Sprite full;
    public Sprite empty;

    public int health = 3;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void DisplayHealth()
    {
        // Icons empty from the first one onward. At health 2, health1 is empty and the other two
        // are full.
        health1.sprite = health < 3 ? empty : full;
        health2.sprite = health < 2 ? empty : full;
        health3.sprite = health < 1 ? empty : full;
    }

    public void Damage()
    {
        health--;
        DisplayHealth();
        
        if (health <= 0)
            FindObjectOfType<PauseMenu>().Gameover();
    }

    public void Restart()
    {
        health = 3;
        DisplayHealth();
    }
}
