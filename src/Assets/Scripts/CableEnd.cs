using UnityEngine;

public class CableEnd : MonoBehaviour
{
    private GameObject cableAttachment;

    // Start is called before the first frame update
    void Start()
    {
        // The first object tagged "Meteor" is looked up once. Later objects with that tag are not
        // followed.
        cableAttachment = GameObject.FindGameObjectWithTag("Meteor");
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = cableAttachment.transform.position;
    }
}
