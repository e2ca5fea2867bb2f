/*
 * Runs two looping coroutines on a display submarine: one periodically swaps in a random
 * idle-breaker animation, and the other periodically starts a full turn around the sub's up axis.
 * Both skip their turn while a spin is running or TapToContinueScreen.CanMoveDisplaySub refuses.
 * The shared spinning flag therefore keeps a new spin or idle breaker from starting while a spin
 * is under way.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Basic class to make the submarine spin at the tap to continue screen.
/// </summary>
public class DisplaySub : MonoBehaviour
{
    Animation myAnimation;
    public bool animated;
    string idleBreakerNames = "idle_";
    int lastAnimationNumber = -1;

    public float timeBetweenSpins;
    public float rotationSpeed;
    Quaternion originalRotation;
    /// <summary>
    /// Starting yaw in degrees, which SpinSub uses to measure how far the sub has turned.
    /// </summary>
    float originalRotationDegrees;
    float rotationAmount;

    bool spinning;

    void Awake()
    {
        myAnimation = animation;
        originalRotation = transform.rotation;
        originalRotationDegrees = transform.eulerAngles.y;
        if (animated)
        {
            StartCoroutine(ChangeAnimation());
        }
        StartCoroutine(WaitForSubSpin());
    }

    void OnEnable()
    {
        // Awake runs before OnEnable on first activation, so stopping here leaves only one copy of
        // each loop running; it also cancels a spin that was cut short by disabling.
        StopAllCoroutines();
        spinning = false;
        transform.rotation = originalRotation;
        if (animated)
        {
            StartCoroutine(ChangeAnimation());
        }
        StartCoroutine(WaitForSubSpin());
    }

    IEnumerator ChangeAnimation()
    {
        while (gameObject.active == true)
        {
            yield return new WaitForSeconds(10);
            if (spinning == false && TapToContinueScreen.CanMoveDisplaySub())
            {
                // Picks idle_2, idle_3 or idle_4, re-rolling until the pick differs from the last
                // one played.
                int rand = UnityEngine.Random.Range(2, 5);          //range is inclusive on the lower bound and exclusive on the upper bound
                while(rand == lastAnimationNumber)
                {
                    rand = UnityEngine.Random.Range(2, 5);
                }

                string animationName = idleBreakerNames + rand;
                myAnimation.CrossFade(animationName);
                // Waits for the clip's full length before blending back to idle, so the next check
                // comes 10 seconds after the clip ends.
                yield return new WaitForSeconds(myAnimation[animationName].length);
                myAnimation.Blend("idle");
                lastAnimationNumber = rand;
            }
        }
        yield break;
    }

    IEnumerator WaitForSubSpin()
    {
        while (gameObject.active == true)
        {
            yield return new WaitForSeconds(timeBetweenSpins);
            if (spinning == false && TapToContinueScreen.CanMoveDisplaySub())
            {
                StartCoroutine(SpinSub());
                spinning = true;
            }
        }
        yield break;
    }

    IEnumerator SpinSub()
    {
        // First phase: turn until the yaw relative to the start reaches 180. Adding 360 keeps the
        // difference positive before the modulo; for example, a start of 30 and a yaw of 215 give
        // 185, which ends this phase.
        do
        {
            rotationAmount = rotationSpeed * Time.deltaTime;
            transform.RotateAroundLocal(transform.up, rotationAmount);
            yield return null;
            
            if (gameObject.active == false)
            {
                break;
            }
        }
        while ((transform.eulerAngles.y - originalRotationDegrees + 360f) % 360f < 180f);

        // Second phase: keep turning until the relative yaw wraps past 360 back under 180 (for
        // example, a yaw of 32 gives 2), after which the rotation is snapped exactly to the start.
        do
        {
            rotationAmount = rotationSpeed * Time.deltaTime;
            transform.RotateAroundLocal(transform.up, rotationAmount);
            yield return null;

            if (gameObject.active == false)
            {
                break;
            }
        }
        while ((transform.eulerAngles.y - originalRotationDegrees + 360f) % 360f >= 180f);

        transform.rotation = originalRotation;
        spinning = false;
    }
}
