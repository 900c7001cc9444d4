using UnityEngine;

/// <summary>
/// Cette classe relie l'anneau de la chaine à l'anneau parent par son joint.
/// </summary>
public class ChaingRing : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // A CharacterJoint is needed here and a Rigidbody on the parent, so the rings link along
        // the hierarchy.
        GetComponent<CharacterJoint>().connectedBody = transform.parent.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
