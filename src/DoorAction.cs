/*
 * Swings a door a quarter turn about its local Y axis each time doAction is called. A coroutine
 * eases the turn over about one second, then toggles between 0 and 90 degrees. Entry and exit do
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoorAction : MonoBehaviour, IAct
{
    private bool opened;
    private bool animating;

    public void doEntry()
    {
        //Nothing
    }

    public void doExit()
    {
        //Nothing
    }

    public void doAction()
    {
        // animating blocks a second coroutine, so presses made during a swing are ignored.
        if (!animating)
        {
            animating = true;
            StartCoroutine(doorAnimation());
        }
    }

    IEnumerator doorAnimation(){
        float T = 0;

        while(0 <= T && T <= 1){
            T += Time.deltaTime;

            // Smoothstep easing: at T = 0.5 the value is 0.75 - 0.25 = 0.5, so the door stands at
            // 45 degrees mid-swing.
            float value = 3 * Mathf.Pow(T, 2) - 2 * Mathf.Pow(T, 3);

            float angle = 90 * value;

            if(opened){
                // When closing, the curve is mirrored: 0 becomes 90 and 90 becomes 0.
                angle = (angle - 90) * -1; 
            }

            transform.localRotation = Quaternion.Euler(0, angle, 0);

            // wait a frame then continue
            yield return null;
        }
        
        // The last step leaves T just past 1, so the rotation snaps to the exact end angle before
        // opened flips.
        if(opened){
            transform.localRotation = Quaternion.Euler(0, 0, 0);
            opened = false;
        } else {
            transform.localRotation = Quaternion.Euler(0, 90, 0);
            opened = true;
        }
        animating = false;
    }
}
