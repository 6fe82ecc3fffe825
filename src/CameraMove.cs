/*
 * Drags this transform opposite to the mouse while a press is active, within x and y bounds that
 * SetPos derives from a zoom margin.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    private bool _isMove;

    private readonly float _speed = 0.005f;

    public float _minY;

    public float _maxY;

    public float _minX;

    public float _maxX;

    private float _beginY;

    private float _beginX;

    private Vector3 _pos;

    private readonly float _x = 0.1777775f;

    private readonly float _y = 0.1f;

    /// <summary>
    /// The bounds scale linearly with the margin: size 1 gives x within ±1.777775 and y within ±1.
    /// Size 0 sets every bound to 0, so every step fails the check below and nothing moves.
    /// </summary>
    public void SetPos(float size)
    {
        float x = _x * size * 10;
        float y = _y * size * 10;
        _minX = -x;
        _maxX = x;
        _minY = -y;
        _maxY = y;
    }

    public void OnPointerDown()
    {
        _beginY = Input.mousePosition.y;
        _beginX = Input.mousePosition.x;
        _isMove = true;
    }

    public void OnPointerUp()
    {
        _isMove = false;
    }


    void Awake()
    {
        _isMove = false;
    }

    // Update is called once per frame
    void Update()
    {
        Move();
    }

    private void Move()
    {
        if (!_isMove)
        {
            return;
        }
        OnMove();
        UpMove();
    }

    /// <summary>
    /// A step that would reach either bound is dropped and _beginX is left unchanged, so the offset
    /// keeps building from the same anchor on later frames; UpMove treats y the same way.
    /// </summary>
    private void OnMove()
    {
        _pos = transform.localPosition;
        _pos.x -= (Input.mousePosition.x - _beginX) * _speed;
        if(_pos.x <= _minX || _pos.x >= _maxX)
        {
            return;
        }
        transform.localPosition = _pos;
        _beginX = Input.mousePosition.x;
    }

    private void UpMove()
    {
        _pos = transform.localPosition;
        _pos.y -= (Input.mousePosition.y - _beginY) * _speed;
        if (_pos.y <= _minY || _pos.y >= _maxY)
        {
            return;
        }
        transform.localPosition = _pos;
        _beginY = Input.mousePosition.y;
    }
}
