using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dots drawn at the start of a level: a line from the begin dot must pass every other dot,
/// each time to a grid neighbour of the dot it comes from.
/// </summary>
public class JoinSpots : MonoBehaviour
{
    public Transform _Spots;

    public GameObject _BeginSpot;

    public GameObject _BySpot;

    public GameObject _Line;

    private readonly int _row = 3;

    private readonly int _col = 3;

    private readonly float _space = 200;

    private Passs _Passs;

    private List<BySpots> _bySpots = new List<BySpots>();

    private List<Image> _bySpotImgs = new List<Image>();

    private List<GameObject> _lines = new List<GameObject>();

    private RectTransform _currLine;

    private Vector3 _linePos;

    private int[] _lineIA;

    private bool _isOver = false;

    /// <summary>
    /// A new level starts the drawing over.
    /// </summary>
    public void OnJoinSpots(Passs passs)
    {
        _Passs = passs;
        _isOver = false;
        RemoveLine();
    }

    /// <summary>
    /// Lays out the grid, centred.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < _row * _col; i++)
        {
            int[] ia = new int[] { i / _col, i % _col };
            Transform spot = Instantiate(i == 0 ? _BeginSpot : _BySpot, _Spots).transform;
            spot.localPosition = new Vector3((ia[1] - (_col - 1) / 2f) * _space, ((_row - 1) / 2f - ia[0]) * _space, 0);
            if (i == 0)
            {
                spot.GetComponent<BeginSpots>().OnBeginSpots(this, ia);
            }
            else
            {
                spot.GetComponent<BySpots>().OnBySpots(this, ia);
                _bySpots.Add(spot.GetComponent<BySpots>());
            }
        }
    }

    /// <summary>
    /// Starts a live line at pos; from the begin dot (isBy false) the drawing starts afresh.
    /// </summary>
    public void CreateLine(Vector3 pos, int[] ia, bool isBy)
    {
        if (!isBy)
        {
            RemoveLine();
        }
        _currLine = Instantiate(_Line, _Spots).GetComponent<RectTransform>();
        _linePos = pos;
        _lineIA = ia;
        SetLine(_currLine, pos, pos);
        foreach (BySpots by in _bySpots)
        {
            by.SetIsEnter(true);
        }
    }

    public void AddBySpotImg(Image img)
    {
        _bySpotImgs.Add(img);
    }

    /// <summary>
    /// A dot was entered: one that is no grid neighbour of the line's start is given back;
    /// otherwise the line is fixed to it and a new one starts there.
    /// </summary>
    public void CreateLine(Vector3 pos, BySpots by, int[] ia)
    {
        if (Mathf.Abs(ia[0] - _lineIA[0]) > 1 || Mathf.Abs(ia[1] - _lineIA[1]) > 1)
        {
            by.GetComponent<Image>().enabled = true;
            by.SetIsPlay(true);
            by.SetIsEnter(true);
            return;
        }
        SetLine(_currLine, _linePos, pos);
        _lines.Add(_currLine.gameObject);
        CreateLine(pos, ia, true);
        if (!_bySpots.Exists(b => b.GetPlay()))
        {
            _isOver = true;
            _Passs.OnBattle();
        }
    }

    /// <summary>
    /// Drops the live line; unless the drawing is done, it starts over.
    /// </summary>
    public void RemoveLine()
    {
        if (_currLine != null)
        {
            Destroy(_currLine.gameObject);
            _currLine = null;
        }
        if (!_isOver)
        {
            foreach (GameObject line in _lines)
            {
                Destroy(line);
            }
            _lines.Clear();
            foreach (Image img in _bySpotImgs)
            {
                img.enabled = true;
            }
            _bySpotImgs.Clear();
        }
        foreach (BySpots by in _bySpots)
        {
            if (!_isOver)
            {
                by.SetIsPlay(true);
            }
            by.SetIsEnter(false);
        }
    }

    void Update()
    {
        if (_currLine != null)
        {
            SetLine(_currLine, _linePos, GameFunction.CurrPos(Input.mousePosition));
        }
    }

    /// <summary>
    /// A line lies at the midpoint of its ends, as long as they are apart, turned to their angle.
    /// </summary>
    private void SetLine(RectTransform line, Vector3 from, Vector3 to)
    {
        line.localPosition = (from + to) * 0.5f;
        line.sizeDelta = new Vector2(Vector3.Distance(from, to), line.sizeDelta.y);
        line.localRotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg));
    }
}
