using UnityEngine;

/// <summary>
/// The game's start: registers itself in GameData and moves between the cover, map and level.
/// </summary>
public class GameManagers : MonoBehaviour
{
    public Sounds _Sounds;

    public GameObject _Cover;

    public Checks _Checks;

    public Passs _Passs;

    private void Awake()
    {
        YYSingleton<GameData>.Instance._GameManagers = this;
    }

    public void PlayClick()
    {
        _Cover.SetActive(false);
        _Checks.gameObject.SetActive(true);
        _Checks.OnCheck();
    }

    public void CheckBackClick()
    {
        _Checks.Clear();
        _Checks.gameObject.SetActive(false);
        _Cover.SetActive(true);
    }

    public void CheckBtnClick()
    {
        _Checks.Clear();
        _Checks.gameObject.SetActive(false);
        _Passs.gameObject.SetActive(true);
        _Passs.OnPass();
    }

    /// <summary>
    /// Back on the map, Checks animates what was cleared since the level was opened.
    /// </summary>
    public void PassClearanceClick()
    {
        _Passs.gameObject.SetActive(false);
        _Checks.gameObject.SetActive(true);
        _Checks.OnCheck();
    }
}
