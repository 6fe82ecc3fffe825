/*
 * Moves the rabbit (Tuzi's parent, set by OnRabbit, which must run first) from where it stands to
 * the marker Checks gives for the index, in a straight line lifted by a sine arc that peaks 60
 * units high halfway.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the rabbit prefab's child Tuzi and jumps the whole rabbit from marker to marker.
/// </summary>
public class RabbitAnim : MonoBehaviour
{
    public Transform _Rabbit;

    private Checks _Checks;

    private int _jumpIndex;

    private readonly float _jumpTime = 0.5f;

    private readonly float _jumpHeight = 60;

    public void OnRabbit(Checks checks)
    {
        _Checks = checks;
        _Rabbit = transform.parent;
    }

    public void Jump(int i)
    {
        _jumpIndex = i;
        StartCoroutine("IE_Jump");
    }

    private IEnumerator IE_Jump()
    {
        Vector3 from = _Rabbit.localPosition;
        Vector3 to = _Checks.GetCheckPos(_jumpIndex);
        // t grows by deltaTime / 0.5 a frame, about 30 frames at 60 a second, and can stop short
        // of 1, hence the snap after the loop.
        for (float t = 0; t < 1; t += Time.deltaTime / _jumpTime)
        {
            _Rabbit.localPosition = Vector3.Lerp(from, to, t) + new Vector3(0, Mathf.Sin(t * Mathf.PI) * _jumpHeight, 0);
            yield return 0;
        }
        _Rabbit.localPosition = to;
    }
}
