/*
 * Plays the AudioSource found on this object at Start whenever EnemySound is called.
 */
using UnityEngine;

public class EnemyPart : MonoBehaviour
{
    private AudioSource audioSource;

    void Start()
    {
        audioSource = gameObject.GetComponent<AudioSource>();
    }

    public void EnemySound()
    {
        // Does nothing if no AudioSource was found or Start has not run yet.
        if (audioSource)
        {
            audioSource.Play();
        }
    }
}
