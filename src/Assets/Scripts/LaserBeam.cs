/*
 * Casts a ray each physics step from the beam along a direction built from -transform.right, and
 * stretches the LineRenderer's second point to the hit distance or the 20-unit maximum. A hit
 * counts only if it dwells. The first hit point is saved, cooldownSmoke waits 0.5 s, and if the
 * next hit lies within 0.1 of the saved point, setIsHit goes to any InfestedEgg, InfestedShell or
 * SymbolController on the collider and smoke is spawned there. Initialization also runs in
 * OnEnable, because disabling the object stops the coroutine and the flags must restart the cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaserBeam : MonoBehaviour
{
    private LineRenderer lineRenderer;
    private float laserMaxRange;
    private Vector3 lastLaserPosition;
    /// <summary>
    /// Set by cooldownSmoke 0.5 s after a point is saved; tells FixedUpdate to compare the current
    /// hit against lastLaserPosition.
    /// </summary>
    private bool checkPosition;
    /// <summary>
    /// True while a saved point awaits comparison, so no second coroutine starts meanwhile.
    /// </summary>
    private bool lastPositionSaved;
    private bool isRed;

    private Object smokeEffect;

    // Start is called before the first frame update
    void Start()
    {
        standardInitializaiont();
    }

    void OnEnable()
    {
        standardInitializaiont();
    }

    private void standardInitializaiont()
    {
        lineRenderer = GetComponent<LineRenderer>();
        laserMaxRange = 20f;
        smokeEffect = Resources.Load("Prefabs/SmokeLaserBeam2");
        checkPosition = false;
        lastPositionSaved = false;
        if (name.Contains("Red"))
        {
            // Passed on to InfestedShell.setIsHit together with the hit.
            isRed = true;
        }
        else
        {
            isRed = false;
        }
    }
    

    void FixedUpdate()
    {
        Vector3 angleDirection = (Quaternion.AngleAxis(20f, -transform.right) * -transform.right);

        Ray ray = new Ray(transform.position, angleDirection);
        // Outside a height of -2 to 4 only the drawn line is hidden; raycasting and hit reporting
        // continue.
        if (transform.position.y > 4.0f || transform.position.y < -2.0f)
        {
            lineRenderer.enabled = false;
        }
        else
        {
            lineRenderer.enabled = true;
        }
        RaycastHit hitInfo;

        if (Physics.Raycast(ray, out hitInfo, laserMaxRange))
        {
            // The end point sits at -distance on x, matching the ray cast along -right.
            lineRenderer.SetPosition(1, new Vector3(-hitInfo.distance, 0, 0));

            // The cycle is save point, wait 0.5 s, compare, reset; with both flags false a new
            // cycle begins.
            if (!checkPosition && !lastPositionSaved)
            {
                lastLaserPosition = hitInfo.point;
                StartCoroutine("cooldownSmoke");
                lastPositionSaved = true;
            }

            if (checkPosition)
            {
                checkPosition = false;
                lastPositionSaved = false;
                // If the beam moved 0.1 or more during the wait, the hit is discarded and the next
                // step starts a fresh cycle.
                if (Vector3.Distance(hitInfo.point, lastLaserPosition) < 0.1f)
                {
                    if (hitInfo.collider.gameObject.GetComponent<InfestedEgg>() != null)
                    {
                        hitInfo.collider.gameObject.GetComponent<InfestedEgg>().setIsHit(true);
                    }

                    if (hitInfo.collider.gameObject.GetComponent<InfestedShell>() != null)
                    {
                        hitInfo.collider.gameObject.GetComponent<InfestedShell>().setIsHit(true, isRed);
                    }

                    if (hitInfo.collider.gameObject.GetComponent<SymbolController>() != null)
                    {
                        hitInfo.collider.gameObject.GetComponent<SymbolController>().setIsHit(true);
                    }

                    GameObject smokeCopy = Instantiate(smokeEffect) as GameObject;
                    // Smoke is nudged slightly up and along negative z from the hit point and
                    // removed after 6 s.
                    smokeCopy.transform.position = hitInfo.point + new Vector3(0f, 0.05f, -0.07f);
                    Destroy(smokeCopy, 6.0f);
                }
            }
        }
        else
        {
            // On a miss a pending comparison is not cancelled; it runs on the next step that hits
            // something.
            lineRenderer.SetPosition(1, new Vector3(-laserMaxRange, 0, 0));
        }
    }

    IEnumerator cooldownSmoke()
    {
        yield return new WaitForSeconds(0.5f);
        checkPosition = true;
    }
}
