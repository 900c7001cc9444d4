using UnityEngine;

public class FenvidexApocalypse : MonoBehaviour {

    private bool move;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if(Input.GetKeyDown(KeyCode.B))
        {
            move = true;
        }

        // Once B is pressed, move never resets. The object moves 0.25 units along -Z per frame, so
        // its speed follows the frame rate.
        if (move)
        {
            transform.position += new Vector3(0, 0,-.25f);
        }
	}
}
