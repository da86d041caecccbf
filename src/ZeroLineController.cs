using UnityEngine;

/// <summary>
/// The zero line comes in with the scrolling objects and stops at the player's start x.
/// </summary>
public class ZeroLineController : MonoBehaviour
{
    public GameController gameController;
    public float speed = 1f;

    private Vector3 scenePos;
    private bool isMoving;

    void Start()
    {
        scenePos = transform.position;
    }

    void Update()
    {
        if (!isMoving)
        {
            return;
        }

        float stopX = gameController.controllers.playerController.GetStartPosition().x;
        Vector3 pos = transform.position;
        pos.x -= speed * gameController.gameSpeed * Time.deltaTime;
        if (pos.x <= stopX)
        {
            pos.x = stopX;
            isMoving = false;
        }
        transform.position = pos;
    }

    public void StartMove()
    {
        isMoving = true;
    }

    public void Reset()
    {
        isMoving = false;
        transform.position = scenePos;
    }
}
