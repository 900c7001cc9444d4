using UnityEngine;

public class BattleShipBullet : MonoBehaviour
{
    public GameObject bullet;
    public AudioClip shotSound;

    private AudioSource audioSource;
    private bool isShot;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isShot)
        {
            bullet.transform.position += transform.forward * 40f * Time.deltaTime;
        }
    }

    public void shotBullet()
    {
        audioSource.PlayOneShot(shotSound, PlayerPrefs.GetFloat("SFXVolume", 1.0f));
        bullet.transform.position = transform.position;
        bullet.SetActive(true);
        isShot = true;
    }
}
