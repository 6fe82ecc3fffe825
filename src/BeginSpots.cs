using UnityEngine;
using UnityEngine.EventSystems;

public class BeginSpots : MonoBehaviour,IPointerDownHandler, IPointerUpHandler
{
    public Pssssc _Pssssc;

    private int[] _posIA = new int[2];

    /// <summary>
    /// ia holds the grid position of this dot, passed on to Pssssc when a line starts here.
    /// </summary>
    public void OnBeginSpots(Pssssc pssssc,int[] ia)
    {
        _Pssssc = pssssc;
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
        _Pssssc.CreateLine(transform.localPosition,_posIA,false);
    }

    private void RemoveLine()
    {
        _Pssssc.RemoveLine();
    }

}
