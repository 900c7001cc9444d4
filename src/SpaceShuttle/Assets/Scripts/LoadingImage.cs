/*
 * Fades an image in once at scene start. Start makes it fully transparent, and the first Update
 * sets the renderer alpha to 0.1 and cross-fades it to opaque over 4.1 seconds; later frames do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingImage : MonoBehaviour {
    private Image panelImage;
    private bool isCovering;

    // Use this for initialization
    void Start() {
        panelImage = gameObject.GetComponent<Image>();
        panelImage.color = new Color(panelImage.color.r, panelImage.color.g, panelImage.color.b, 0);
        isCovering = true;
    }
    
    // Update is called once per frame
    void Update() {
        if (isCovering) {
            panelImage.color = new Color(panelImage.color.r, panelImage.color.g, panelImage.color.b, 255);
            panelImage.GetComponent<CanvasRenderer>().SetAlpha(0.1f);
            panelImage.CrossFadeAlpha(1.0f, 4.1f, false);
            isCovering = false;
        }
    }
}
