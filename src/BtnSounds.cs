/*
 * Plays the shared button sound through the game manager on every pointer press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BtnSounds : MonoBehaviour,IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        YYSingleton<GameData>.Instance._GameManagers._Sounds.PlaySound();
    }
}
