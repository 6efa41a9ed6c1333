/*
 * Scales its object uniformly along curve over time seconds after play, and stops updating once
 * timeDisable seconds pass; a timeDisable of zero or less keeps it running.
 */
using UnityEngine;

public class ObjScale : MonoBehaviour
{
    float t;
    public AnimationCurve curve = AnimationCurve.Linear(0,0,1,1);
    public float time = 1;
    public float timeDisable = 1;

    public void play()
    {
        t = 0;
        enabled = true;
        apply();
    }

    void Update()
    {
        t += Time.deltaTime;
        apply();
    }

    void apply()
    {
        // With time = 2 and t = 1 the curve is sampled at 0.5.
        transform.localScale = Vector3.one * curve.Evaluate(t / time);
        if (timeDisable > 0 && t >= timeDisable)
        {
            enabled = false;
        }
    }
}
