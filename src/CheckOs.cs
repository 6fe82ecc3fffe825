/*
 * Sets up one pass marker for Checks from an index and a display type. Type 0 shows the marker
 * locked, and type 1 makes its image clickable. Any other type shows the cleared sprite, the
 * index-based check image and its button; OnCheck starts floating only for type 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckOs : MonoBehaviour
{
    private int _index;

    public Image _Img1;

    public Image _Img2;

    public Button _Btn1;

    private Checks _Checks;

    private int _type;

    public void OnCheck(int index,int type,Checks checks)
    {
        _type = type;
        _Checks = checks;
        _index = index;
        Load(type);
        if (type == 2)
        {
            transform.GetComponent<FloatingObj>().OnPlay();
        }
    }

    public void Load(int type)
    {
        if (type == 0)
        {
            _Img1.raycastTarget = false;
            _Img2.enabled = false;
            _Btn1.gameObject.SetActive(false);
        }
        else if (type == 1)
        {
            _Img1.raycastTarget = true;
            _Img2.enabled = false;
            _Btn1.gameObject.SetActive(false);
        }
        else
        {
            _Img1.sprite = Resources.Load("UI/pingzi02B", typeof(Sprite)) as Sprite;
            _Img1.raycastTarget = false;
            _Img2.overrideSprite = Resources.Load("Check/check" + (_index + 1).ToString(), typeof(Sprite)) as Sprite;
            _Img2.enabled = true;
            _Btn1.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Selects pass index + 1 and stores the current record in Checks, so when the map reloads it
    /// can animate any passes cleared in between.
    /// </summary>
    public void BtnClick()
    {
        YYSingleton<GameData>.Instance._currPassV = _index + 1;
        _Checks._beginCheckV = YYSingleton<GameData>.Instance._clearanceCkeck;
        _Checks._isCome = true;
        YYSingleton<GameData>.Instance._GameManagers.CheckBtnClick();
    }
}
