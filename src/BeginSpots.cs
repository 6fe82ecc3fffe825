using UnityEngine;
using UnityEngine.EventSystems;

public class BeginSpots : MonoBehaviour,IPointerDownHandler, IPointerUpHandler
{
    public JoinSpots _JoinSpots;

    private int[] _posIA = new int[2];

    /// <summary>
    /// ia holds the grid position of this dot, passed on to JoinSpots when a line starts here.
    /// </summary>
    public void OnBeginSpots(JoinSpots joinSpots,int[] ia)
    {
        _JoinSpots = joinSpots;
        _posIA = ia;
    }

    /// <summary>
    /// Pressing starts a line here and releasing always removes the line in progress.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        CreateLine();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        RemoveLine();
    }

    private void CreateLine()
    {
        _JoinSpots.CreateLine(transform.localPosition,_posIA,false);
    }

    private void RemoveLine()
    {
        _JoinSpots.RemoveLine();
    }

}
