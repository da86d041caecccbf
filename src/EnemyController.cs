using UnityEngine;

/// <summary>
/// An enemy with a body that passes the zero line unhit has been avoided; the player passes through a
/// bodiless one with friction.
/// </summary>
public class EnemyController : MonoBehaviour
{
    public bool hasBody = true;

    private GameController gameController;
    private bool isArmed;

    public void IsGenerated(Vector3 spawnPos)
    {
        // Only an enemy placed at or beyond the zero line can pass it.
        transform.position = spawnPos;
        isArmed = spawnPos.x >= GameController.Get().controllers.zeroLineController.transform.position.x;

        EnemyPart[] parts = GetComponentsInChildren<EnemyPart>();
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i].EnemySound();
        }
    }

    void Update()
    {
        if (!gameController)
        {
            gameController = GameController.Get();
        }

        float zeroLineX = gameController.controllers.zeroLineController.transform.position.x;
        if (isArmed && hasBody && gameController.IsInGame() && transform.position.x < zeroLineX)
        {
            isArmed = false;
            gameController.controllers.tutorialController.EnemyReachZeroline();
            gameController.controllers.scoreController.AddScoreForKiller();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!hasBody && other.CompareTag("Player"))
        {
            gameController.controllers.playerController.OnFrictionDetection(GetComponent<Collider2D>().bounds, transform);
        }
    }
}
