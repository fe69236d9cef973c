/*
 * Drains an Image's fill from 1 to 0 in steps after Activate; ResetCooldown empties it at once,
 * which ends the loop at its next check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class RadialBar : MonoBehaviour
{

    public float cooldown = 5f;
    public float tickLength = 1;

    public Image fill;
    void Start()
    {
    }

    void Update()
    {
    }

    public void Activate()
    {
        fill.fillAmount = 1;
        // Stopping first keeps repeated Activate calls from running overlapping drains; the
        // defaults remove 1/5 = 0.2 each second.
        StopAllCoroutines();
        StartCoroutine(Tick());
    }


    IEnumerator Tick()
    {
        while (fill.fillAmount > 0)
        {
            yield return new WaitForSeconds(tickLength);
            fill.fillAmount -= tickLength / cooldown;
        }
    }

    public void ResetCooldown()
    {
        fill.fillAmount = 0;
    }
}
