using UnityEngine;

/// <summary>
/// Levier de la pompe de la salle 211
/// </summary>
public class SqueezePumpLever : MonoBehaviour
{
    public GameObject SqueezeableObject; // Objet Compressible de la pompe de la 211
    private GameObject leverHandle; // Manipulateur actuel du levier de pompe
    private Vector3 leverHandlePosition; // Position de la main du manipulateur du levier de pompe

    private Rigidbody rb; //Référence à la composante rigidbody du levier de pompe
    private float rotationX; // rotation sur l'axe des X du levier de pompe
    private Vector3 startPosition; // position initiale du levier de pompe

    private Squeezable squeezableController; // Référence au script du compressible de la pompe de la 211
    private bool lastOnPositive = false; // Booléen servant à suivre la rotation du levier
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>(); // on assigne une référence à la rigidbody du levier
        rb.centerOfMass = rb.centerOfMass + new Vector3(0, -0.7f, 0); // on déplace le centre de masse du levier vers le bas afin d'éviter qu'il tomber complètement vers l'avant ou l'arrière.
        startPosition = transform.position; // on assigne une référence à la position du levier
        squeezableController = SqueezeableObject.GetComponent<Squeezable>(); // on assigne une référence au comportement de l'objet compressible de la pompe de la 211
    }

    void FixedUpdate() // La fonction s'execute après chaque mouvement physique de l'objet
    {
        if (leverHandle != null){ // un objet tiens le levier en main
            leverHandlePosition = leverHandle.transform.position; // on assigne une référence à la position de la main du manipulateur
        }

        transform.position = startPosition; // on force le levier à rester à sa position initiale en x,y,z afin d'empêcher le levier de se déplacer (glitch physique)
        // Unity reports euler x in the range 0 to 360. Without the remap, a backward tilt read as
        // 350 would clamp to 30 instead of becoming -10.
        rotationX = calculateNegativeAngle(transform.rotation.eulerAngles.x); // on calcul la copy module (voir calculateNegativeAngle) de l'angle sur l'axe des X de la rotation du levier physique
        rotationX = Mathf.Clamp(rotationX, -30, 30); // on force le levier à pas dépasser -30 a 30 degrées (recap. de la rotation de l'objet enfoncé avant après avoir été expulsé de la main du manipulateur)
        transform.rotation = Quaternion.Euler(rotationX, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z); // on actualise la rotation de l'objet avec la valeur final de la variable rotationX

        // The two 8-degree thresholds form a dead zone. Jitter around 0 is not counted, and only a
        // swing past +8 followed by one past -8 alternates the flag. Each full forward-and-back
        // stroke increments the state twice. Because the flag starts false, the first counted
        // stroke is forward.
        if(lastOnPositive == false && rotationX >= 8) // si l'objet est passé de négatif a positif
        {
            lastOnPositive = true; // on active la valeur de l'objet
            squeezableController.incrementCurrentState(); // on augmente l'état de l'objet compressible
        }
        else if (lastOnPositive == true && rotationX <= -8) // si l'objet est passé de positif a négatif
        {
            lastOnPositive = false; // on désactive la valeur de l'objet
            squeezableController.incrementCurrentState(); // on augmente l'état de l'objet compressible
        }
    }
    // ne sert actuellement a rien
    public void setDragPosition()
    {

    }

    /// <summary>
    /// Cette fonction calcule la copie modulté d'un angle afin de presque le transformer en valeur "positive"
    /// </summary>

    float calculateNegativeAngle(float value)
    {
        // Maps angles from 180 to 360 onto -180 to 0: 350 becomes -10 and 90 stays 90. Exactly 180
        // is left at 180.
        if (value > 180)
            value = value - 360;
        return value;
    }
}
