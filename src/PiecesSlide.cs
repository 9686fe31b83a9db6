using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PiecesSlide : MonoBehaviour
{
    public SpriteRenderer renderer;
    public Rigidbody2D rigibody;
    public HingeJoint2D hingeJoint;
    public Collider2D collider;

    public UnityAction<Collider2D> DetectHitEvent;
    public UnityAction StopChangePositionAction;

    /// <summary>
    /// Kept so StopCheckChangePosition can stop it; starting again without stopping overwrites the
    /// handle and leaves the old coroutine running.
    /// </summary>
    Coroutine coroutineCheckingStopChangePosition;
    public bool hasStopChangePosition;

    //Check Detect Change
    WaitForSeconds shortWait = new WaitForSeconds(0.1f);

    #region Check change position

    public void StartCheckChangePosition()
    {
        coroutineCheckingStopChangePosition =  StartCoroutine(IECheckingStopChangePosition());
    }

    public void StopCheckChangePosition()
    {
        if(coroutineCheckingStopChangePosition != null)
        {
            StopCoroutine(coroutineCheckingStopChangePosition);
            coroutineCheckingStopChangePosition = null;
        }
    }

    /// <summary>
    /// Compares positions sampled 0.1 seconds apart, every 0.2 seconds. pos starts at zero, so
    /// the first pass only matches a part sitting at the origin. Once hasStopChangePosition is set
    /// it is never reset here, so later checks end at once without invoking.
    /// </summary>
    IEnumerator IECheckingStopChangePosition()
    {
        Vector3 pos = Vector3.zero;

        while (hasStopChangePosition == false)
        {
            if (pos - transform.position == Vector3.zero)
            {
                hasStopChangePosition = true;
                StopChangePositionAction?.Invoke();
                yield break;
            }
            yield return shortWait;
            pos = transform.position;
            yield return shortWait;
        }
    }

    #endregion

    #region Handle hit reaction
    /// <summary>
    /// Both solid contacts and trigger entries reach the controller as a Collider2D.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D coll)
    {
        DetectHitEvent?.Invoke(coll.collider);
    }
    private void OnTriggerEnter2D(Collider2D coll)
    {
        DetectHitEvent?.Invoke(coll);
    }
    #endregion
}
