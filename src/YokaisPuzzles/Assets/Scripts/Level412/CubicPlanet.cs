using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cette classe permet de gérer l'inventaire des cubes dans le compartiment 412.
/// </summary>
public class CubicPlanet : MonoBehaviour
{
    public AudioClip crystalDestroyed; // son se jouant loresque un objet grabbable est détruit

    private AudioSource audioSource; //  référence à la source audio
    private Text crystalCountPanel; // référence au panneau avec le compteur de cubes
    private int crystalCount; // nombre de cubes
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // The panel may not exist yet at Start, so each grabbable collision searches for it again.
        if (GameObject.Find("LeftPanel") != null) // si le joueur a le text contenant le nombre de cubes 
        {
            crystalCountPanel = GameObject.Find("LeftPanel").GetComponentInChildren<Text>();  // on référence le panneau dans une variable
        }
        crystalCount = 0; // on initialise le compteur de cubes
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision) // Si un objet entre en collision avec le cube
    {
        if(collision.gameObject.tag.Equals("Grabbable")) // Si il a le bon tag
        {
            if (crystalCountPanel == null && GameObject.Find("LeftPanel") != null) // Si la référence manque encore
            {
                crystalCountPanel = GameObject.Find("LeftPanel").GetComponentInChildren<Text>(); // on cherche à nouveau le panneau
            }
            // While no panel is found, a crystal that hits the planet is neither counted nor
            // destroyed, and it stays in the scene.
            if(crystalCountPanel != null) // Si le panneau est vraiment présent
            {
                crystalCount++; // Maj du compteur
                crystalCountPanel.text = crystalCount.ToString(); // maj du panneau
                audioSource.PlayOneShot(crystalDestroyed, PlayerPrefs.GetFloat("SFXVolume", 1f)); // joue le son de destruction du cristal
                
                // This overwrites the factor with the running total, so after the third crystal it
                // holds 3.
                GameManager.instance.scoreFactor2 = crystalCount; // Passe le nombre de cubes en scoring
                Destroy(collision.gameObject); // Détruit l'objet
            }
        }
    }

    public void validateResult() // Valide le résultat
    {
        // Five or more crystals win and four or fewer lose. Both outcomes pass 1 as the second
        // argument.
        if (crystalCount < 5) // S'il n'y a pas 5 cubes ou plus
        {
            GameManager.instance.endLevel(false, 1); // on fait perdre le joueur
        }
        else // S'il y a 5 cubes ou plus
        {
            GameManager.instance.endLevel(true, 1); // on fait gagner le joueur
        }
    }
}
