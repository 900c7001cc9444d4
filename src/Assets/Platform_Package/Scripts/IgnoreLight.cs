using System.Collections.Generic;
using UnityEngine;

public class IgnoreLight : MonoBehaviour {
	public List<Light> ignoredLights;	// Lights ignored by the Camera

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    // Changes the lights during rendering
    private void OnPreCull()
    {
        // These lights are turned off before culling and before rendering, and OnPostRender turns
        // them back on, so other cameras still see them.
        foreach (Light l in ignoredLights)
        {
            if (l != null)
            {
                l.enabled = false;
            }
        }
    }

	private void OnPreRender()
	{
		foreach(Light l in ignoredLights)
		{
			if(l != null)
			{
				l.enabled = false;
			}
		}
	}

	private void OnPostRender()
	{
		foreach(Light l in ignoredLights)
		{
			if(l != null)
			{
				l.enabled = true;
			}
		}
	}
}
