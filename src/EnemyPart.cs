public class EnemyPart : UnityEngine.MonoBehaviour
{
    private UnityEngine.AudioSource audioSource;

    public EnemyPart()
    {
    }

    void Start()
    {
        // Null when no AudioSource is attached; EnemySound then does nothing.
        audioSource = this.gameObject.GetComponent<UnityEngine.AudioSource>();
    }

    public void EnemySound()
    {
        // Unity's overloaded bool check also treats a destroyed AudioSource as false, skipping
        // Play.
        if (audioSource)
        {
            audioSource.Play();
        }
    }
}
