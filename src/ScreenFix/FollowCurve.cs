/*
 * Moves the object by offsets from two animation curves, measured from the local position captured
 * on its first physics step.
 */
using UnityEngine;


public class FollowCurve : MonoBehaviour {
    public AnimationCurve xCurve;
    public AnimationCurve yCurve;
    private float timeElapsed = 0;
    private bool started = false;
    private Vector3 startPosition;
    void Awake () {
        
    }

    void FixedUpdate () {
        if(started==false) {
            started = true;
            timeElapsed = 0;
            startPosition = gameObject.transform.localPosition;
        } else {
            // In FixedUpdate deltaTime is the fixed step, so the curves are sampled in game
            // seconds; z keeps its start value.
            timeElapsed += Time.deltaTime;
            gameObject.transform.localPosition = new
            Vector3(startPosition.x + xCurve.Evaluate(timeElapsed),
            startPosition.y +yCurve.Evaluate(timeElapsed), startPosition.z); 
        }
    }
}
