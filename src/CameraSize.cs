/*
 * Zooms an orthographic camera with the scroll wheel between sizes 2 and 5, and forwards
 * left-button press and release to CameraMove. The margin passed on for clamping is _maxSize minus
 * the current size. At size 5 the margin is 0, and this object is pulled to the origin.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraSize : MonoBehaviour
{
    public Camera _Camera;

    private readonly float _minSize = 2;

    private readonly float _maxSize = 5;

    private float _size;

    public float _speed = 0.13f;

    public float _moveSpeed = 10f;

    private bool _isTouch;

    public CameraMove _CameraMove;

    public Image _CameraShield;

    private readonly float _x = 0.1777775f;

    private readonly float _y = 0.1f;

    private void Awake()
    {
        _size = _Camera.orthographicSize;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            if (_size + _speed > _maxSize)
            {
                _size = _maxSize;
            }
            else
            {
                _size += _speed;
            }
            _Camera.orthographicSize = _size;
            // Zooming out shrinks the allowed area, so the position is clamped at once; zooming in
            // only widens it.
            SetPos(_maxSize - _size);
        }else if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            if (_size - _speed < _minSize)
            {
                _size = _minSize;
            }
            else
            {
                _size -= _speed;
            }
            _Camera.orthographicSize = _size;
        }else if (Input.GetMouseButtonDown(0))
        {
            _isTouch = true;
            _CameraMove.OnPointerDown();
        }else if (Input.GetMouseButtonUp(0))
        {
            _isTouch = false;
            _CameraMove.OnPointerUp();
        }
        else if (_isTouch)
        {
            _CameraMove.SetPos(_maxSize - _size);
        }
        // _CameraShield catches raycasts whenever the camera is zoomed in from its maximum size.
        if (_size != _maxSize)
        {
            _CameraShield.raycastTarget = true;
        }
        else
        {
            _CameraShield.raycastTarget = false;
        }
    }

    private void SetPos(float size)
    {
        float x = _x * size * 10;
        float y = _y * size * 10;
        float minX = -x;
        float maxX = x;
        float minY = -y;
        float maxY = y;
        Vector3 pos = transform.localPosition;
        if (pos.x < minX)
        {
            pos.x = minX;
        }
        else if (pos.x > maxX)
        {
            pos.x = maxX;
        }
        if (pos.y < minY)
        {
            pos.y = minY;
        }
        else if (pos.y >= maxY)
        {
            pos.y = maxY;
        }
        transform.localPosition = pos;
    }
}
