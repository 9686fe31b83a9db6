using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class BottomHand : MonoBehaviour
{
    /// <summary>
    /// Moves by distance on y over duration seconds, ends exactly there, then calls onComplete once.
    /// </summary>
    public void MoveY(float distance, float duration, UnityAction onComplete)
    {
        StartCoroutine(IEMoveY(distance, duration, onComplete));
    }

    IEnumerator IEMoveY(float distance, float duration, UnityAction onComplete)
    {
        Vector3 start = transform.position;
        for (float elapsed = 0f; elapsed < duration; elapsed += Time.deltaTime)
        {
            transform.position = start + new Vector3(0f, distance * elapsed / duration, 0f);
            yield return null;
        }
        transform.position = start + new Vector3(0f, distance, 0f);
        onComplete?.Invoke();
    }
}
