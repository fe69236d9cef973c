/*
 * Pulses an object by tweening its scale to the current scale times the modifier and back, e.g. 1
 * to 1.2. A positive count limits the ping-pong loops, otherwise it repeats without end.
 */
using UnityEngine;

public class LeanTweenAnimations 
{
    public static void Pulse(GameObject gameObject, float time, int pulsesCount = 0, float scaleModifier = 1.2f)
    {
        if (pulsesCount > 0)
        {
            gameObject.LeanScale(gameObject.transform.localScale * scaleModifier, time).setLoopPingPong(pulsesCount);
        }
        else
            gameObject.LeanScale(gameObject.transform.localScale * scaleModifier, time).setLoopPingPong();
    }
}
