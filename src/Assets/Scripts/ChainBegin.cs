using UnityEngine;

public class ChainBegin : MonoBehaviour
{
    public GameObject target;
    private Vector3 offset;

    // Start is called before the first frame update
    void Start()
    {
        // The offset is captured once at Start, so the starting spacing from target is kept.
        offset = transform.position - target.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = target.transform.position + offset;

    }
}
