/*
 * Menu buttons: start play through the game manager, or quit the application.
 */
using UnityEngine;

public class Covers : MonoBehaviour
{
    public void PlayClick()
    {
        YYSingleton<GameData>.Instance._GameManagers.PlayClick();
    }

    public void ExitClick()
    {
        Application.Quit();
    }
}
