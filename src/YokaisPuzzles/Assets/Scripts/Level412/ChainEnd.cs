using UnityEngine;

/// <summary>
/// Cette classe attribue la gestion du deuxième bout de la chaine numéro 412 
/// </summary>
public class ChainEnd : MonoBehaviour
{
    private GameObject spot; // Endroit ou l'objet grabbable doit être
    private bool isObjectGrabbed; // Si l'objet grabbable est attaché au bout de la chaine
    private GameObject grabbedObject; // Référence a l'objet grabbable
    // Start is called before the first frame update
    void Start()
    {
        // The chain end must have at least one child when Start runs. The first child is the spot
        // where crystals are attached.
        spot = this.gameObject.transform.GetChild(0).gameObject; 
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision) // Si le bout de la chaine entre en contact avec un autre objet
    {
        // Si l'objet possede le tag approprié et possede la classe CrystalController possède le booléen à true et n'est pas attaché au spot 
        if (collision.gameObject.tag.Equals("Grabbable") && collision.gameObject.GetComponent<CrystalController>() != null && collision.gameObject.GetComponent<CrystalController>().getCanBePicked() && isObjectGrabbed == false)
        {
            // This call must come before the reparenting. It notifies the GroundDelivery above the
            // crystal's current parent, and that link is lost once the crystal hangs under the
            // spot.
            collision.gameObject.GetComponent<CrystalController>().getPickedUp(); // On signale que l'objet est ramassé
            collision.gameObject.transform.parent = spot.transform; // On attache l'objet au bout de la chaine
            grabbedObject = collision.gameObject; 
            isObjectGrabbed = true; 
        }
    }
    public void release() // Si le joueur relache le grabbable en question
    {
        // A second call with nothing held does nothing.
        if (grabbedObject != null) // Si l'objet est attaché
        {
            grabbedObject.transform.parent = null; //On détache l'objet
            grabbedObject.GetComponent<Collider>().enabled = true; // On active les collisions physiques de l'objet
            grabbedObject.GetComponent<Rigidbody>().isKinematic = false; // On active la rigidbody de l'objet
            grabbedObject.GetComponent<Rigidbody>().useGravity = true; // On active la gravité de l'objet
            grabbedObject = null;
            // The crystal keeps canBePicked false, so OnCollisionEnter will not grab that same
            // crystal again.
            isObjectGrabbed = false;
        }
    }

}
