/*
 * Plays a random crunch or gag clip through this object's AudioSource, which is fetched once in
 * Start.
 */
using UnityEngine;

public class AudioEffects : MonoBehaviour
{
    public AudioClip[] crunches;
    public AudioClip[] gags;
    private AudioSource source;

    // Start is called before the first frame update
    void Start()
    {
        source = GetComponent<AudioSource>();
    }

    public void PlayCrunch()
    {
        // Integer Random.Range excludes its max, so the index runs from 0 to Length-1.
        source.clip = crunches[Random.Range(0, crunches.Length)];
        source.Play();
    }

    public void PlayGag()
    {
        source.clip = gags[Random.Range(0, gags.Length)];
        source.Play();
    }
}
