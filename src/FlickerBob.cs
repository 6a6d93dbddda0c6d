/*
 * Drifts the object toward a random point within flickerOffsetAmount of its start position on each
 * axis, choosing a new target every timerDelay seconds and easing there from wherever it currently
 * is.
 */
using UnityEngine;

public class FlickerBob : MonoBehaviour
{
    private Vector3 startPos;
    private Vector3 currentPos;
    private Vector3 offsetPos;
    public float flickerOffsetAmount;
    private float timer;
    public float timerDelay;
    private float lerpTimer;
    private float journeyPassed;


    private void Start()
    {
        startPos = transform.position;
        currentPos = startPos;
    }

    // Update is called once per frame
    void Update()
    {
        // timer starts at zero, so the first frame already picks a target.
        if (Time.time > timer)
        {
            currentPos = transform.position;
            lerpTimer = 0f;
            offsetPos = new Vector3(Random.Range(-flickerOffsetAmount, flickerOffsetAmount), Random.Range(-flickerOffsetAmount, flickerOffsetAmount), Random.Range(-flickerOffsetAmount, flickerOffsetAmount));
            timer = Time.time + timerDelay;
        }

        //journey from current to new position
        lerpTimer += Time.deltaTime;
        // Reaches 1 after timerDelay seconds, when the next target is due.
        journeyPassed = lerpTimer / timerDelay;
        transform.position = Vector3.Lerp(currentPos, startPos + offsetPos, journeyPassed);
    }
}
