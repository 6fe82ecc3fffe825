using UnityEngine;

/// <summary>
/// Floats the object gently up and down around where it stood when OnPlay was called.
/// </summary>
public class FloatingObj : MonoBehaviour
{
    private Vector3 _pos;

    private readonly float _range = 10;

    private readonly float _speed = 2;

    public void OnPlay()
    {
        _pos = transform.localPosition;
        enabled = true;
    }

    void Update()
    {
        transform.localPosition = _pos + new Vector3(0, Mathf.Sin(Time.time * _speed) * _range, 0);
    }
}
