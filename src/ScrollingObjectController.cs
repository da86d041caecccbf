using UnityEngine;

/// <summary>
/// On every pooled prefab: moves the object left with the game speed and gives it back to the pool once
/// it is past the left edge.
/// </summary>
public class ScrollingObjectController : MonoBehaviour
{
    public float speed = 1f;
    public float leftEdge = -10f;

    private GameController gameController;

    void Update()
    {
        if (!gameController)
        {
            gameController = GameController.Get();
        }

        Vector3 pos = transform.position;
        pos.x -= speed * gameController.gameSpeed * Time.deltaTime;
        transform.position = pos;

        if (pos.x < leftEdge)
        {
            gameController.controllers.objectPool.Return(gameObject);
        }
    }
}
