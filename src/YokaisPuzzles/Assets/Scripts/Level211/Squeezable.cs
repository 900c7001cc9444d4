using UnityEngine;

/// <summary>
/// Objet compressible de la pompe de la salle 211
/// </summary>
public class Squeezable : MonoBehaviour
{
    private int currentState; // état actuel de l'objet compressible (0 = non compressé)
    private int lastState = 4; // dernier état de l'objet compressible avant qu'il ne reprenne sa forme
    private Vector3 startScale; // échelle initiale de l'objet compressible
    // Start is called before the first frame update
    void Start()
    {
        currentState = 0; // on initialise l'état de l'objet compressible
        startScale = transform.localScale; // on assigne une référence à l'échelle initiale de l'objet
    }

    /// <summary>
    /// Cette fonction compresse l'objet d'un état, et après son dernier état le remet à sa forme initiale et refroidit les diamants
    /// </summary>
    public void incrementCurrentState()
    {
        if (currentState < lastState) // l'objet peut encore être compressé
        {
            currentState++; // on augmente l'état de l'objet compressible
        }
        else // l'objet était à son dernier état
        {
            currentState = 0; // l'objet reprend sa forme initiale
            coolDiamonds(); // on refroidit les diamants qui chauffent
        }
        transform.localScale = new Vector3(startScale.x, startScale.y * (1 - currentState * 0.15f), startScale.z); // on actualise l'échelle de l'objet selon son état
    }

    /// <summary>
    /// Cette fonction refroidit tous les diamants qui sont en train de chauffer
    /// </summary>
    void coolDiamonds()
    {
        GameObject[] diamonds = GameObject.FindGameObjectsWithTag("SpawnPoint"); // on cherche les diamants de la salle
        foreach (var diamond in diamonds)
        {
            if (diamond.GetComponent<DiamondController>().isHeatingUp) // si le diamant chauffe
            {
                diamond.GetComponent<DiamondController>().coolDown(); // on le refroidit
            }
        }
    }
}
