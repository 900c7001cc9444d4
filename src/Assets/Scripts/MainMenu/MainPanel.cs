/*
 * Drives the panel's Animator from menu calls: transitionToLeft and transitionToCredits set the
 * Options or Credits bool true, and the back methods set it false. Start must run first to fetch
 * the Animator.
 */
using UnityEngine;

public class MainPanel : MonoBehaviour {

    private Animator anim;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void backFromLeft()
    {
        anim.SetBool("Options", false);
    }

    public void transitionToLeft()
    {
        anim.SetBool("Options", true);
    }

    public void transitionToCredits()
    {
        anim.SetBool("Credits", true);
    }

    public void backFromCredits()
    {
        anim.SetBool("Credits", false);
    }
}
