/*
 * Runs the end-of-run screen. It saves the best score, draws the current and best scores as digit
 * images, reveals head images and a review text by score thresholds, then shows the menu, stops
 * spawning and clears falling objects. Restart resets score, health and the player, and removes
 * all of this.
 */
using UnityEngine;

using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    public GameObject bg;
    public GameObject menu;
    public GameObject[] heads;
    public Transform score_label;
    public Transform best_score_label;
    public Sprite[] num_sprites;
    public GameObject num_label_prefab;
    public float num_offset;
    public Image review;
    public Sprite[] review_texts;
    public int[] score_thresholds;
    
    public void Gameover()
    {
        int score = FindObjectOfType<Score>().score;
        // Defaults to the current score when nothing is stored, so the first run always records a
        // best.
        int best = PlayerPrefs.GetInt("best", score);
                
        if (score >= best)
        {
            best = score;
            PlayerPrefs.SetInt("best", score);
        }

        DisplayScores(score, best);

        heads[0].SetActive(true);
        // Thresholds are walked in order. Each one reached reveals the next head, and the first
        // one missed picks review_texts[i] and stops. With thresholds {10, 50} and a score of 30,
        // heads 0 and 1 show and review_texts[1] is used. Reaching all of them uses the last
        // review text.
        for(int i = 0;i < score_thresholds.Length;i++)
        {
            if(score >= score_thresholds[i])
            {
                heads[i + 1].SetActive(true);
                if (i == score_thresholds.Length - 1)
                    review.sprite = review_texts[review_texts.Length - 1];
            }
            else
            {
                review.sprite = review_texts[i];
                break;
            }
        }

        bg.SetActive(true);
        menu.SetActive(true);
        FindObjectOfType<Spawner>().active = false;

        foreach(Chex c in FindObjectsOfType<Chex>())
            Destroy(c.gameObject);

        foreach (Dust d in FindObjectsOfType<Dust>())
            Destroy(d.gameObject);
    }

    void DisplayScores(int score, int best)
    {
        int num = score;
        // Emits up to seven digits, least significant first, at i × num_offset. For 305 it places
        // 5, 0 and 3, then stops on a zero digit with nothing left above it. A score of 0
        // therefore produces no digits.
        for(int i = 0;i < 7;i++)
        {
            int digit = num % 10;
            num /= 10;

            if (digit == 0 && num == 0)
                break;

            Transform t = Instantiate(num_label_prefab, score_label).transform;
            t.GetComponent<Image>().sprite = num_sprites[digit];
            t.localPosition = new Vector3(i * num_offset,0,0);
        }

        num = best;
        for (int i = 0; i < 7; i++)
        {
            int digit = num % 10;
            num /= 10;

            if (digit == 0 && num == 0)
                break;

            Transform t = Instantiate(num_label_prefab, best_score_label).transform;
            t.GetComponent<Image>().sprite = num_sprites[digit];
            t.localPosition = new Vector3(i * num_offset, 0, 0);
        }
    }

    public void Restart()
    {
        FindObjectOfType<Score>().Restart();
        FindObjectOfType<Health>().Restart();
        FindObjectOfType<EricPosition>().Restart();
        // The Spawner stays off until the player's next movement calls Activated.
        FindObjectOfType<Spawner>().active = false;

        bg.SetActive(false);
        menu.SetActive(false);

        foreach (GameObject go in heads)
            go.SetActive(false);

        // Destroy takes effect after the current frame, so removing children while enumerating
        // them does not disturb the loop.
        foreach (Transform t in best_score_label)
            Destroy(t.gameObject);
        foreach (Transform t in score_label)
            Destroy(t.gameObject);
    }
}
