/*
 * Shows one of three textures on the first child RawImage, chosen by name. Only the exact names
 * "phone" and "radio" match, and any other name shows emptyTex.
 */
using UnityEngine.UI;
using UnityEngine;

public class NoiseSource : MonoBehaviour {

	public Texture phoneTex;
	public Texture radioTex;
	public Texture emptyTex;

	RawImage img;

	// Use this for initialization
	void Start () {
		img = GetComponentInChildren<RawImage>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void setTexture (string texName)
	{
		if (texName.Equals("phone"))
		{
			img.texture = phoneTex;
		}
		else if (texName.Equals("radio"))
		{
			img.texture = radioTex;
		}
		else
		{
			img.texture = emptyTex;
		}
	}
}
