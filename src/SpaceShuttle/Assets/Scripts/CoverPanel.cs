/*
 * Fades a UI image in when asked: the object hides itself at start. After setIsCovering(true), the
 * next Update sets the renderer alpha to 0.1 and cross-fades it to opaque over 1.1 seconds, then
 * clears the request.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoverPanel : MonoBehaviour {
    private Image panelImage;
    private bool isCovering;

    // Use this for initialization
    void Start() {
        gameObject.SetActive(false);
        panelImage = gameObject.GetComponent<Image>();
        
    }
    
    // Update is called once per frame
    void Update() {
        if (isCovering) {
            panelImage.color = new Color(panelImage.color.r, panelImage.color.g, panelImage.color.b, 255);
            panelImage.GetComponent<CanvasRenderer>().SetAlpha(0.1f);
            panelImage.CrossFadeAlpha(1.0f, 1.1f, false);
            isCovering = false;
        }
    }

    public void setIsCovering(bool value) {
        isCovering = value;
    }
}
