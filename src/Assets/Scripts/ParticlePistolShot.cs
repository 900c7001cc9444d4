using UnityEngine;

/// <summary>
/// Places the effect at a fixed world position every frame.
/// </summary>
public class ParticlePistolShot : MonoBehaviour
{
    public Vector3 postionToFollow;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = postionToFollow;
    }
}
