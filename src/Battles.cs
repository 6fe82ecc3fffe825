/*
 * Runs one pass's assembly game in stages. OnBattle stores the Passs owner, pulls per-stage sprite
 * names, positions, sizes and required counts from GameData, resets the UI and loads stage 0.
 * Clicking one of two event targets starts a coroutine that drags the matching piece with the
 * mouse. Clicking the combination image drops the piece and counts a placement. When the count
 * reaches the stage's required number, the effect image is shown, and either the next stage loads
 * after a fade sequence or, on the last stage, the clear is recorded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Battles : MonoBehaviour
{
    public Transform _CombinationO;

    public Image _CombinationImg;

    public Transform _AssemblyO;

    public Transform[] _AssemblyImgs;

    public Transform _AssemblyEventO;

    public Transform[] AssemblyEventImgs;

    private int _currStage = 0;

    /// <summary>
    /// Per stage, the sprite name templates for the draggable pieces; the length of a stage's entry
    /// sets how many pieces and event targets LoadAssemblyImg and LoadAssemblyEvent fill.
    /// </summary>
    private string[][] _assemblyImg;

    private Vector3[][] _assemblyEventPos;

    private Vector2[][] _assemblyEventSize;

    private string[] _combinationImg1;

    private string[][] _combinationImg2;

    private string[] _combinationImg3;

    /// <summary>
    /// Per stage, how many drops on the combination image complete it; its length also defines the
    /// last stage, which ends the pass instead of advancing.
    /// </summary>
    private int[] _assemblyEventNum;


    private int _currMoveAssemblyImg = 0;

    private bool _isAssemblyImgMove = false;

    /// <summary>
    /// Drops counted in the current stage; compared against _assemblyEventNum[_currStage] and reset
    /// by InitUI at each stage start.
    /// </summary>
    private int _singleNum = 0;

    public Image[] _HandleImg;

    private Passs _Passs;

    private readonly Vector3 _beginPos = new Vector3(-1417,502,0);

    /// <summary>
    /// InitData must run before InitUI and Load, because Load indexes the arrays that InitData
    /// fills.
    /// </summary>
    public void OnBattle(Passs passs)
    {
        _Passs = passs;
        InitData();
        InitUI();
        Load();
    }

    private void InitData()
    {
        _currStage = 0;
        _assemblyImg = YYSingleton<GameData>.Instance.GetPassDataStringArr2("assemblyImg");
        _assemblyEventPos = YYSingleton<GameData>.Instance.GetPassDataVector3Arr("assemblyEventPos");
        _assemblyEventSize = YYSingleton<GameData>.Instance.GetPassDataVector2Arr("assemblyEventSize");
        _combinationImg1 = YYSingleton<GameData>.Instance.GetPassDataStringArr("combinationImg1");
        _combinationImg2 = YYSingleton<GameData>.Instance.GetPassDataStringArr2("combinationImg2");
        _combinationImg3 = YYSingleton<GameData>.Instance.GetPassDataStringArr("combinationImg3");
        _assemblyEventNum = YYSingleton<GameData>.Instance.GetPassDataIntArr("assemblyEventNum");


        _currMoveAssemblyImg = 0;
        _isAssemblyImgMove = false;
        _singleNum = 0;
    }

    private void InitUI()
    {
        _CombinationO.gameObject.SetActive(true);
        _AssemblyImgs[0].localPosition = _beginPos;
        _AssemblyImgs[1].localPosition = _beginPos;

        AssemblyEventImgs[0].localPosition = _beginPos;
        AssemblyEventImgs[1].localPosition = _beginPos;
        AssemblyEventImgs[0].gameObject.SetActive(true);
        AssemblyEventImgs[1].gameObject.SetActive(true);

        _HandleImg[0].enabled = false;
        _HandleImg[1].enabled = false;
        _CombinationImg.raycastTarget = false;
        _singleNum = 0;
    }

    private void Load()
    {
        LoadAssemblyImg();
        LoadAssemblyEvent();
        LoadCombinationImg1();
    }

    /// <summary>
    /// Each template goes through string.Format with the current pass value, so a {0} in the data
    /// becomes that number; entry i fills _AssemblyImgs[i] and enables _HandleImg[i].
    /// </summary>
    private void LoadAssemblyImg()
    {
        string path = string.Empty;
        for (int i = 0; i < _assemblyImg[_currStage].Length; i++)
        {
            path =  "Res/Assembly/" + string.Format(_assemblyImg[_currStage][i], YYSingleton<GameData>.Instance._currPassV);
            Image tempImg = _AssemblyImgs[i].GetComponent<Image>();
            tempImg.overrideSprite = Resources.Load(path, typeof(Sprite)) as Sprite;
            tempImg.SetNativeSize();
            _HandleImg[i].enabled = true;
        }
    }

    private void LoadAssemblyEvent()
    {
        for (int i = 0; i < _assemblyImg[_currStage].Length; i++)
        {
            AssemblyEventImgs[i].localPosition = _assemblyEventPos[_currStage][i];
            AssemblyEventImgs[i].GetComponent<RectTransform>().sizeDelta = _assemblyEventSize[_currStage][i];
        }
    }

    /// <summary>
    /// Shows the stage's base combination sprite; the role animation for the stage plays only while
    /// the pass is not yet won.
    /// </summary>
    private void LoadCombinationImg1()
    {
        string path = "Res/Combination/" + _combinationImg1[_currStage];
        path = string.Format(path, YYSingleton<GameData>.Instance._currPassV);
        if (!_Passs._isWin)
        {
            _Passs.PlayRoleAnim(_currStage);
        }
        _CombinationImg.overrideSprite = Resources.Load(path, typeof(Sprite)) as Sprite;
    }

    private void LoadCombinationImg2(int index)
    {
        string path = "Res/Distinguish/" + _combinationImg2[_currStage][index];
        path = string.Format(path, YYSingleton<GameData>.Instance._currPassV);
        _CombinationImg.overrideSprite = Resources.Load(path, typeof(Sprite)) as Sprite;
    }

    private void LoadCombinationImg3()
    {
        string path = "Res/Effect/" + _combinationImg3[_currStage];
        path = string.Format(path, YYSingleton<GameData>.Instance._currPassV);
        _CombinationImg.overrideSprite = Resources.Load(path, typeof(Sprite)) as Sprite;
    }

    public void AssemblyEventImg1Click()
    {
        _currMoveAssemblyImg = 0;
        AssemblyEventImgClick();
    }

    public void AssemblyEventImg2Click()
    {
        _currMoveAssemblyImg = 1;
        AssemblyEventImgClick();
    }

    /// <summary>
    /// Hides the system cursor and the other target so only one piece is picked, and makes the
    /// combination image clickable so the drop can land there.
    /// </summary>
    private void AssemblyEventImgClick()
    {
        AssemblyEventImgs[_currMoveAssemblyImg].localPosition = _beginPos;
        GameFunction.HideCursor();
        AssemblyEventImgs[_currMoveAssemblyImg == 0 ? 1 : 0].gameObject.SetActive(false);
        _isAssemblyImgMove = true;
        _CombinationImg.raycastTarget = true;
        StartCoroutine("IE_AssemblyImgMove");
    }

    /// <summary>
    /// Moves the piece to the converted mouse position once per frame; it ends on the first frame
    /// after CombinationImgClick clears the flag.
    /// </summary>
    IEnumerator IE_AssemblyImgMove()
    {
        while (_isAssemblyImgMove)
        {
            _AssemblyImgs[_currMoveAssemblyImg].localPosition = GameFunction.CurrPos(Input.mousePosition);
            yield return 0;
        }
    }

    /// <summary>
    /// The flag is cleared before the piece is sent back, so the drag coroutine exits on its next
    /// check instead of moving the piece again. Example: with _assemblyEventNum[_currStage] = 2,
    /// the first drop shows the distinguish sprite and re-shows the other target, and the second
    /// drop finishes the stage.
    /// </summary>
    public void CombinationImgClick()
    {
        _isAssemblyImgMove = false;
        _CombinationImg.raycastTarget = false;
        _AssemblyImgs[_currMoveAssemblyImg].localPosition = _beginPos;
        GameFunction.DisplayCursor();
        _singleNum++;
        if (_singleNum == _assemblyEventNum[_currStage])
        {
            // Final stage: hides the combination object and records the clear; other stages start
            // the fade sequence half a second after the effect sprite appears.
            if (_currStage == _assemblyEventNum.Length - 1)
            {
                _CombinationO.gameObject.SetActive(false);
                _Passs.PlayRoleAnim(3);
                LoadCombinationImg3();
                Clearance();
            }
            else
            {
                LoadCombinationImg3();
                Invoke("PlayCombinationImgAnim",0.5f);
            }
            
        }
        else
        {
            LoadCombinationImg2(_currMoveAssemblyImg);
            AssemblyEventImgs[_currMoveAssemblyImg == 0 ? 1 : 0].gameObject.SetActive(true);
        }
    }

    private void AgainClick()
    {
        _Passs.AgainClick();
    }

    private void ToCheck()
    {
        YYSingleton<GameData>.Instance._GameManagers.PassClearanceClick();
    }

    private void PlayCombinationImgAnim()
    {
        StartCoroutine("IE_CombinationImgAnim1");
    }

    /// <summary>
    /// Blinks the image through CanvasGroup alpha: out and in twice at 0.3 per frame, then a slower
    /// fade out at 0.1. The stage advances and the next base sprite is swapped in only once the
    /// image is hidden, so the swap is never seen.
    /// </summary>
    private IEnumerator IE_CombinationImgAnim1()
    {
        CanvasGroup canvasGroup = _CombinationImg.transform.GetComponent<CanvasGroup>();
        while(canvasGroup.alpha > 0)
        {
            canvasGroup.alpha -= 0.3f;
            yield return 0;
        }
        while (canvasGroup.alpha < 1)
        {
            canvasGroup.alpha += 0.3f;
            yield return 0;
        }
        while (canvasGroup.alpha > 0)
        {
            canvasGroup.alpha -= 0.3f;
            yield return 0;
        }
        while (canvasGroup.alpha < 1)
        {
            canvasGroup.alpha += 0.3f;
            yield return 0;
        }
        while (canvasGroup.alpha > 0)
        {
            canvasGroup.alpha -= 0.1f;
            yield return 0;
        }
        _currStage++;
        LoadCombinationImg1();
        StartCoroutine("IE_CombinationImgAnim2");
    }

    private IEnumerator IE_CombinationImgAnim2()
    {
        CanvasGroup canvasGroup = _CombinationImg.transform.GetComponent<CanvasGroup>();
        while (canvasGroup.alpha < 1)
        {
            canvasGroup.alpha += 0.1f;
            yield return 0;
        }
        InitUI();
        Load();
    }

    /// <summary>
    /// The saved record and the tip count rise only when this pass is beyond the stored record, so
    /// replaying an earlier pass saves nothing; the win flag and Passs UI update every time.
    /// </summary>
    private void Clearance()
    {
        if (YYSingleton<GameData>.Instance._clearanceCkeck < YYSingleton<GameData>.Instance._currPassV)
        {
            YYSingleton<GameData>.Instance._clearanceCkeck = YYSingleton<GameData>.Instance._currPassV;
            YYSingleton<GameData>.Instance._tipsNum++;
            YYSingleton<GameData>.Instance.SaveFileData();
        }
        _Passs._isWin = true;
        _Passs._Turn.SetActive(true);
        _Passs.SetLFBtn();
    }

    public Sprite GetTipsImg()
    {
        string path = "Res/Effect/" + _combinationImg3[_currStage];
        path = string.Format(path, YYSingleton<GameData>.Instance._currPassV);
        return Resources.Load(path, typeof(Sprite)) as Sprite;
    }
}
