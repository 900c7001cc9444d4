using UnityEngine;

/// <summary>
/// Cette classe attribue aux comportements des objets grabbable en relation avec les autles mécaniques du puzzle
/// </summary>
public class CrystalController : MonoBehaviour
{
    public AudioClip pickUpSound; // Son à jouer si l'objet est pickup

    private AudioSource audioSource; // Composante de source audio pour jouer des sons
    private bool canBePicked; // Si l'objet peut être pickup        

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        canBePicked = true;
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Cette fonction fait que l'objet n'est plus grabbable, joue le bruit associé a avoir été ramassé, désactive ses collisions et prévient le GroundDelivery parent.
    /// </summary>
    public void getPickedUp()
    {
        canBePicked = false;
        // Plays at twice the stored SFX volume, which defaults to 1: no saved setting gives 2, and
        // a setting of 0.5 gives 1.
        audioSource.PlayOneShot(pickUpSound, (2 * PlayerPrefs.GetFloat("SFXVolume", 1f)));
        gameObject.GetComponent<Collider>().enabled = false;

        // Only a parented crystal notifies a GroundDelivery. GetComponentInParent checks this
        // object first and then its ancestors.
        if (gameObject.transform.parent != null)
        {
            gameObject.transform.GetComponentInParent<GroundDelivery>().exitProcedure();
        }
    }
    /// <summary>
    /// Turns false at the first pickup, and this class never sets it back to true.
    /// </summary>
    public bool getCanBePicked()
    {
        return canBePicked;
    }
}
