using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level screen: the dots are joined first (JoinSpots), then the parts assembled (Battles).
/// </summary>
public class Passs : MonoBehaviour
{
    public Battles _Battles;

    public JoinSpots _JoinSpots;

    public GameObject _Turn;

    /// <summary>
    /// One per stage, 0 to 2; 3 is the finale.
    /// </summary>
    public GameObject[] _RoleAnims;

    public Button _LBtn;

    public Button _FBtn;

    public Image _TipsImg;

    [HideInInspector]
    public bool _isWin = false;

    public void OnPass()
    {
        _isWin = false;
        _Turn.SetActive(false);
        _TipsImg.gameObject.SetActive(false);
        SetLFBtn();
        _Battles.gameObject.SetActive(false);
        _JoinSpots.gameObject.SetActive(true);
        _JoinSpots.OnJoinSpots(this);
    }

    /// <summary>
    /// The drawing is done: the assembly starts.
    /// </summary>
    public void OnBattle()
    {
        _JoinSpots.gameObject.SetActive(false);
        _Battles.gameObject.SetActive(true);
        _Battles.OnBattle(this);
    }

    public void PlayRoleAnim(int index)
    {
        for (int i = 0; i < _RoleAnims.Length; i++)
        {
            _RoleAnims[i].SetActive(i == index);
        }
    }

    /// <summary>
    /// _isWin is kept, so a replay after a win stays quiet.
    /// </summary>
    public void AgainClick()
    {
        _Battles.OnBattle(this);
    }

    /// <summary>
    /// The previous level from level 2 on; the next once the current one is cleared and a next exists.
    /// </summary>
    public void SetLFBtn()
    {
        int currPassV = YYSingleton<GameData>.Instance._currPassV;
        _LBtn.interactable = currPassV > 1;
        _FBtn.interactable = currPassV <= YYSingleton<GameData>.Instance._clearanceCkeck && currPassV < YYSingleton<GameData>.Instance._maxPass;
    }

    public void LClick()
    {
        YYSingleton<GameData>.Instance._currPassV--;
        OnPass();
    }

    public void FClick()
    {
        YYSingleton<GameData>.Instance._currPassV++;
        OnPass();
    }

    /// <summary>
    /// Spends a tip, if one is left, on the picture of the finished stage.
    /// </summary>
    public void TipsClick()
    {
        if (YYSingleton<GameData>.Instance._tipsNum <= 0)
        {
            return;
        }
        YYSingleton<GameData>.Instance._tipsNum--;
        YYSingleton<GameData>.Instance.SaveFileData();
        _TipsImg.overrideSprite = _Battles.GetTipsImg();
        _TipsImg.gameObject.SetActive(true);
    }

    public void CloseTipsClick()
    {
        _TipsImg.gameObject.SetActive(false);
    }
}
