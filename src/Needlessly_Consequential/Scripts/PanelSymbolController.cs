/*
 * Runs a timed task on a panel. activateSymbol picks one of the objects tagged "Meteor", marks it
 * active through its SymbolController, shows the matching symbol texture and starts a 22-second
 * countdown. Update redraws the remaining time as m:ss each frame. When the time runs out, a
 * strike is drawn on the next of three strike images and the panel is reset through
 * deactivateSymbol; the third strike ends the level through GameManager. deactivateSymbol is
 * public, so a reset that is not a timeout stops the countdown without adding a strike.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSymbolController : MonoBehaviour
{
    public AudioClip strikeSound;
    public Texture symbol1;
    public Texture symbol2;
    public Texture symbol3;
    public Texture symbol4;
    public Texture empty;
    public Texture strike;
    public Texture emptyStrike;
    private AudioSource audioSource;
    private RawImage img;
    private GameObject[] symbols;
    private Text activityText;
    private Text countdownText;
    private bool isActivatedSymbol;
    private int strikeCount;
    private RawImage strike1;
    private RawImage strike2;
    private RawImage strike3;
    /// <summary>
    /// Time.time when the current symbol was activated; the countdown is measured from here.
    /// </summary>
    private float startTime;
    private float countdownLimit;

    void Start()
    {
        getSymbols();
        img = gameObject.transform.GetComponentInChildren<RawImage>();
        activityText = GameObject.Find("ActivityStatus").GetComponent<Text>();
        countdownText = GameObject.Find("CountdownStatus").GetComponent<Text>();
        strike1 = GameObject.Find("Strike1").GetComponent<RawImage>();
        strike2 = GameObject.Find("Strike2").GetComponent<RawImage>();
        strike3 = GameObject.Find("Strike3").GetComponent<RawImage>();
        countdownLimit = 22f;
        isActivatedSymbol = false;
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        if(isActivatedSymbol)
        {
            
            // Example: with the 22 s limit and 7.5 s elapsed, t = 14.5, which is shown as "0:14".
            float t = countdownLimit - (Time.time - startTime);
            if(t >= 0)
            {
                countdownText.text = string.Format("{0}:{1:00}", (int)t / 60, (int)t % 60);
            }
            if (t < 0)
            {
                // strikeCount is not reset in this class, so strikes add up across activations.
                // Any count of 3 or more takes the else branch and calls endLevel.
                strikeCount++;
                if(strikeCount == 1) {
                    strike1.texture = strike;
                } else if (strikeCount == 2) {
                    strike2.texture = strike;
                } else {
                    strike3.texture = strike;
                    GameManager.instance.endLevel(false, 3);
                }
                deactivateSymbol();
                audioSource.PlayOneShot(strikeSound, 15f);
            }
        }
    }

    public void activateSymbol()
    {
        // Ignored while a symbol is already active, so a second call cannot restart the timer.
        if(symbols != null && symbols.Length > 0 && !isActivatedSymbol){   
            audioSource.Play();
            isActivatedSymbol = true;

            int randomSymbolNumber = Random.Range(0, 4);
            symbols[randomSymbolNumber].GetComponent<SymbolController>().setIsDeactivated(false);
            activityText.text = "ACTIVITY REQUIRED!";

            // The texture is chosen from the first run of digits in the picked object's name. Any
            // number other than 1, 2 or 3 falls through to symbol4.
            string res = System.Text.RegularExpressions.Regex.Match(symbols[randomSymbolNumber].name, @"\d+").Value;
            int i = int.Parse(res);

            if (i == 1){
                img.texture = symbol1;
            } else if (i == 2){
                img.texture = symbol2;
            } else if (i == 3){
                img.texture = symbol3;
            } else {
                img.texture = symbol4;
            } 

            startTime = Time.time;     
        }
        
    }

    public void deactivateSymbol()
    {
        audioSource.Stop();
        isActivatedSymbol = false;
        activityText.text = "NO ACTIVITY REQUIRED";
        countdownText.text = string.Empty;
        img.texture = empty;
    }

    private void getSymbols()
    {
        // Collected once at Start, so objects tagged later are not included.
        symbols = GameObject.FindGameObjectsWithTag("Meteor");
    }
}
