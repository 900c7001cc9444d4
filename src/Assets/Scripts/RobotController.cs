using UnityEngine;

public class RobotController : MonoBehaviour
{
    private GameObject target;
    private float speed;
    private Rigidbody rb;
    private bool isDead;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        target = GameObject.Find("HologramDevice");
        speed = 0.5f;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isDead)
        {
            // Move towards the hologram model (player)
            transform.position = Vector3.MoveTowards(transform.position, target.transform.position, speed * Time.deltaTime);

            // Robot reached the desk
            if (Vector3.Distance(target.transform.position, transform.position) <= 1)
            {
                GameManager.instance.scoreFactor1 += 1;
                Destroy(gameObject);
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag.Equals("Bullet"))
        {
            killRobot();
        }
    }

    public bool getIsDead()
    {
        return isDead;
    }

    public void killRobot()
    {
        rb.useGravity = true;
        isDead = true;
    }
}
