/*
 * Moves a rigidbody walker forward at walkSpeed and sweeps a sight ray from side to side. When the
 * ray hits a "SteeringObstacle", the walker is turned by torque in a direction that flips on a
 * timer. ApplyAntigrav adds an upward force depending on slope, and the first LateUpdate drops the
 * walker onto the ground below it.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class Crossbower : MonoBehaviour
{
    public Rigidbody rb;
    Animator anim;

    public float moveSpeed;
    public float walkSpeed;
    public float runSpeed;
    Vector3 prevPos;

    public float turningSpeed = 10;
    public float sightRayLength = 20;
    public float sightScan_Current;
    public float sightScan_Width;
    public int steerSwitch = 1;
    public float steerSwitchFrequency = 10;
    public float viewHeightCentre;
    public float verticalScanRange;
    public float gravityOffsetCurrent;
    public float gravityOffsetMax = 1200;
    /// <summary>
    /// Makes the ground snap in LateUpdate run once only.
    /// </summary>
    private bool hasSetStartPos = false;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();

        // The integer Random.Range gives a starting yaw of 1–359°.
        transform.rotation = Quaternion.Euler(0, Random.Range(1,360), 0);

        steerSwitchFrequency = Random.Range(7f, 12f);
        // The repeat rate is fixed by this call, so changing steerSwitchFrequency later has no
        // effect.
        InvokeRepeating(nameof(SteerSwitch), 5, steerSwitchFrequency);

    } 

    void Update()
    {
        transform.Translate(Vector3.forward*walkSpeed*Time.deltaTime);

        ApplyAntigrav();

        // Sweeps between −width and +width degrees, at 2 radians of phase per second.
        sightScan_Current = Mathf.Sin(Time.time * 2) * sightScan_Width;

        UpdateSteering();

        //-----
        moveSpeed = Time.deltaTime > 0 ? (transform.position - prevPos).magnitude / Time.deltaTime / 10 : 0;
        anim.SetFloat("moveSpeed", moveSpeed);
        prevPos = transform.position;
        //------
    }

    private void LateUpdate()
    {
        if (!hasSetStartPos)
        {
            RaycastHit hit;
            // Casts down from 500 m above, offset 2 m along world Z. If nothing is hit, hit.point
            // is zero and the walker is placed at (0, 1, 0).
            Physics.Raycast(transform.position + new Vector3(0,500,2), Vector3.down, out hit, 2000);

            transform.position = hit.point + new Vector3(0,1,0);

            hasSetStartPos = true;
        }
        
    }

public void UpdateSteering()
    {
        RaycastHit hit;
        Vector3 loc = transform.position + new Vector3(0, viewHeightCentre + Random.Range(-verticalScanRange, verticalScanRange), 0);
        // Rotates forward by the sweep angle around the walker's up axis. The ray varies in height
        // by ±verticalScanRange.
        Vector3 dir = Quaternion.AngleAxis(sightScan_Current,transform.up) * transform.forward * sightRayLength;
        Physics.Raycast(loc, dir, out hit, sightRayLength);

        Debug.DrawRay(loc, dir, Color.red, 0.03f);
        if (hit.collider && hit.collider.tag == "SteeringObstacle")
        {
            // Turns in one direction while the ray touches an obstacle. steerSwitch sets whether
            // that is left or right.
            rb.AddRelativeTorque(new Vector3(0,turningSpeed*steerSwitch, 0));
        }
    }

    public void SteerSwitch()
    {
        steerSwitch *= -1;
    }

    public void ApplyAntigrav()
    {
        RaycastHit hit;
        Physics.Raycast(transform.position + new Vector3(0, 0.1f, 0), Vector3.down, out hit, 20);
        // Positive when facing into a slope. For example, a dot product of −0.5 gives 0.5, which
        // is 600 with the default maximum. Downhill values are divided by 3.
        float uphillFactor = Vector3.Dot(transform.forward, hit.normal) * -1;
        if (uphillFactor < 0) { uphillFactor /= 3; }

        gravityOffsetCurrent = gravityOffsetMax * uphillFactor;
        rb.AddRelativeForce(new Vector3(0, gravityOffsetCurrent *Time.deltaTime, 0));
    }

}
