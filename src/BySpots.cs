/*
 * A dot that joins the line being drawn when the pointer passes over it, and reports its grid
 * position to JoinSpots.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BySpots : MonoBehaviour,IPointerEnterHandler
{
    public JoinSpots _JoinSpots;

    private bool _isEnter = false;

    private bool _isPlay = true;

    private int[] _posIA = new int[2];

    public void SetIsPlay(bool bl)
    {
        _isPlay = bl;
    }

    /// <summary>
    /// Returns false once the dot has been joined.
    /// </summary>
    public bool GetPlay()
    {
        return _isPlay;
    }

    public void SetIsEnter(bool bl)
    {
        _isEnter = bl;
    }

    public void OnBySpots(JoinSpots joinSpots, int[] ia)
    {
        _JoinSpots = joinSpots;
        _posIA = ia;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
       
    }

    public void SetCollider2Denabled()
    {

    }

    /// <summary>
    /// Acts only while both _isEnter and _isPlay are set, then clears both. Each dot is therefore
    /// added at most once until SetIsEnter and SetIsPlay re-arm it.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!_isEnter || !_isPlay)
        {
            return;
        }
        _isEnter = false;
        _isPlay = false;
        // The dot image is hidden and handed to JoinSpots so it can be restored later.
        transform.GetComponent<UnityEngine.UI.Image>().enabled = false;
        _JoinSpots.AddBySpotImg(transform.GetComponent<UnityEngine.UI.Image>());
        _JoinSpots.CreateLine(transform.localPosition, this, _posIA);
    }

}
