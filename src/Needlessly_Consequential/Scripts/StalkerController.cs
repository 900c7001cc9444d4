/*
 * Once activated, moves toward the main camera at 0.15 units per second and ends the level when it
 * reaches the camera's position. setSpooked puts it back where it started but leaves it active.
 */
using UnityEngine;

public class StalkerController : MonoBehaviour
{
    private Vector3 originalPosition;
    private Transform player;
    private bool isActivated;
    private float speed;

    void Start()
    {
        originalPosition = transform.position;
        player = Camera.main.transform;
        speed = 0.15f;
    }

    void Update()
    {
        if(isActivated)
        {
            transform.position = Vector3.MoveTowards(transform.position, player.position, Time.deltaTime * speed);

            if(transform.position == player.position)
            {
                isActivated = false;
                GameManager.instance.endLevel(false, 1);
            }
        }
    }

    public void activateStalker()
    {
        isActivated = true;
    }

    public void setSpooked()
    {
        transform.position = originalPosition;
    }
}
