/*
 * Scales a Button as press feedback: 0.9 while pressed, 1.1 while hovered, and 1 on exit or
 * release. Each handler does nothing while the Button is not interactable, so a disabled button
 * keeps whatever scale it had.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BtnAnim : MonoBehaviour,IPointerDownHandler, IPointerUpHandler , IPointerEnterHandler , IPointerExitHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        if(!transform.GetComponent<UnityEngine.UI.Button>().interactable)
        {
            return;
        }
        transform.localScale = new Vector3(0.9f, 0.9f, 0);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!transform.GetComponent<UnityEngine.UI.Button>().interactable)
        {
            return;
        }
        transform.localScale = new Vector3(1.1f, 1.1f, 0);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!transform.GetComponent<UnityEngine.UI.Button>().interactable)
        {
            return;
        }
        transform.localScale = new Vector3(1f, 1f, 0);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!transform.GetComponent<UnityEngine.UI.Button>().interactable)
        {
            return;
        }
        // Release restores 1 rather than the hover scale, even if the pointer is still over the
        // button.
        transform.localScale = new Vector3(1, 1, 0);
    }
}
