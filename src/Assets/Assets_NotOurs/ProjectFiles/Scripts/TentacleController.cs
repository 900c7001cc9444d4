/*
 * Moves this object to follow the cursor by converting a screen point with the cursor's x and y
 * and a depth. The depth is changed by the scroll wheel or a middle-button drag and kept within
 * per-scene limits. temporarilyDetach makes the object drift away for 0.2 s, then fly back to the
 * cursor point and resume following.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TentacleController : MonoBehaviour
{
    private Vector3 originPointPosition;

    private float actualDistance;

    private Vector3 mouse;

    private bool isDetached;
    private bool isGettingBack;

    private float horizontalRandomRecoil;

    private Vector3 mouseOffset;

    private float zMax;
    private float zMin;

    private string restriction;

    private bool canSetOffsetZ;
    private float offsetZ;
    private float offsetY;

    private void Awake()
    {
        
    }
    
    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Confined;

        // Depth along the camera's forward axis is used as the z of screen points, so
        // ScreenToWorldPoint starts at the object's current distance.
        Vector3 distance = (this.transform.position - Camera.main.transform.position);
        Vector3 projectDistance = Vector3.Project(distance, Camera.main.transform.forward);
        actualDistance = projectDistance.magnitude;
        mouse.z = actualDistance;

        mouseOffset = new Vector3(0,0,0);

        restriction = string.Empty;

        canSetOffsetZ = true;

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Level7_Space"))
        {
            zMax = 4.6f;
            zMin = 0.8f;
        }
        else
        {
            zMax = 4.6f;
            zMin = 1.2f;
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (!this.isDetached)
        {

            Vector3 mousePositionInWorld = new Vector3();
            
            if (Input.GetMouseButton(2) && canSetOffsetZ)
            {
                // On the first held frame, offsetZ keeps depth continuous: z 2 at cursor y 300
                // gives offsetZ -1, so cursor y 400 gives z 3.
                canSetOffsetZ = false;
                offsetZ = mouse.z - (Input.mousePosition.y/100);
            }

            if (Input.GetMouseButtonUp(2))
            {
                canSetOffsetZ = true;

                offsetY = mouse.y - Input.mousePosition.y;
            }
            
            if (Input.GetMouseButton(2) && PlayerPrefs.GetInt("AlternativeTentacleZ", 1) == 1)
            {
                mouse.z = (Input.mousePosition.y/100) + offsetZ;
                mousePositionInWorld = Camera.main.ScreenToWorldPoint(new Vector3(mouse.x, mousePositionInWorld.y, mouse.z));
            }
            else
            {
                mousePositionInWorld = Camera.main.ScreenToWorldPoint(new Vector3(mouse.x, mouse.y, mouse.z));
                mouse.y = Input.mousePosition.y;
            }


            // Scroll only acts while depth is strictly between the limits; with an axis value of
            // 0.1 and a sensitivity of 0.5, it adds 0.3.
            if ((Input.GetAxis("Mouse ScrollWheel") != 0f && mouse.z < zMax && mouse.z > zMin)) 
            {
                mouse = new Vector3(mouse.x, mouse.y, mouse.z + Input.GetAxis("Mouse ScrollWheel") * (PlayerPrefs.GetFloat("ScrollSensitivity", 0.5f) * 6));
            }
            
            mouse.x = Input.mousePosition.x;
            
            //Tentacle position restriction
            if(mouse.z > zMax){
                mouse.z = zMax - 0.01f;
            }

            if(mouse.z < zMin)
            {
                mouse.z = zMin + 0.01f;
            }

            // In confined mode, a cursor within 10 pixels of the left edge is moved to 49.9, and
            // one past width minus 20 is held at width minus 21.
            if (Cursor.lockState.Equals(CursorLockMode.Confined))
            {
                if(mouse.x < 10f){
                    mouse.x = 49.9f;
                }
                
                if(mouse.x > Screen.width - 20){
                    mouse.x = Screen.width - 21;
                }
            }

            if (restriction.Equals("FiddleStick") && mouse.z > 3.09f && mousePositionInWorld.x > -0.76f && mousePositionInWorld.x < 1.99f)
            {
                mouse.z = 3.08f;
            }


            transform.position = Camera.main.ScreenToWorldPoint(mouse);
        }
        else
        {

            if (isGettingBack)
            {
                // Returns at 35 units per second; within 0.1 units of the cursor point, both flags
                // clear and normal following resumes.
                transform.position = Vector3.MoveTowards(transform.position, Camera.main.ScreenToWorldPoint(mouse), 35 * Time.deltaTime);

                if(Vector3.Distance(transform.position, Camera.main.ScreenToWorldPoint(mouse)) <= 0.1f)
                {
                    isGettingBack = false;
                    isDetached = false;
                }
            }
            else
            {
                // Drift is per frame, not scaled by delta time: sideways by the random recoil and
                // 0.04 toward negative z.
                transform.position += new Vector3(horizontalRandomRecoil, 0, -0.04f);
            }

        }
    }

    public void temporarilyDetach()
    {
        horizontalRandomRecoil = Random.Range(0.2f, -0.2f);

        mouseOffset += new Vector3(horizontalRandomRecoil*10, 0, 0);

        isDetached = true;
        isGettingBack = false;
        
        StartCoroutine("attach");
    }
    IEnumerator attach()
    {
        yield return new WaitForSeconds(0.2f);

        isGettingBack = true;
    }

    /// <summary>
    /// Only the name FiddleStick changes movement, capping depth at 3.08 over a fixed band of world
    /// x.
    /// </summary>
    public void setMovementRestriction(string restrictionName)
    {
        restriction = restrictionName;
    }
}
