using UnityEngine;

/// <summary>
/// Outlives scene reloads, so music started once goes on; a reloaded scene's copy removes itself.
/// </summary>
public class BackgroundMusicController : MonoBehaviour
{
    public static BackgroundMusicController Instance;

    public AudioSource music;

    void Start()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void StartBackgroundMusic()
    {
        if (!music.isPlaying)
        {
            music.Play();
        }
    }
}
