using UnityEngine;

public class HandlerController : MonoBehaviour
{

    public GameObject TentacleEnd;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Follows TentacleEnd's position every frame, but not its rotation.
        transform.position = TentacleEnd.transform.position;
    }
}
