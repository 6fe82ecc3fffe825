/*
 * Builds the pass map: one marker per pass, shown cleared and tilted below the saved record,
 * playable at the record, and locked beyond it. A second after the build, the Spine animation's
 * time scale is set to 1. _beginCheckV and _isCome are set by CheckOs.BtnClick before a pass is
 * played, and tell HandleCheck which passes were cleared since. The rabbit then jumps between
 * those markers as each one flips to its cleared look.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Checks : MonoBehaviour
{
    public Transform _CheckBtns;

    public GameObject _CheckO;

    public Sprite[] _Img1SA;

    public GameObject _Rabbit;

    public GameObject _Anim1;

    [HideInInspector]
    public RabbitAnim _RabbitAnim;

    [HideInInspector]
    public int _beginCheckV;

    [HideInInspector]
    public bool _isCome = false;

    private List<CheckOs> _CheckOs = new List<CheckOs>();

    /// <summary>
    /// Marker positions by pass index, 13 entries, so _maxPass must not exceed 13; the rabbit
    /// stands at these plus _cPos.
    /// </summary>
    private readonly Vector3[] _checkPos = new Vector3[] {
        new Vector3(-808,-294,0),
        new Vector3(-669,-124,0),
        new Vector3(-508,-256,0),
        new Vector3(-355,24,0),
        new Vector3(-224,-194,0),
        new Vector3(-57,-102,0),
        new Vector3(74,-126,0),
        new Vector3(235,62,0),
        new Vector3(376,-102,0),
        new Vector3(505,182,0),
        new Vector3(670,108,0),
        new Vector3(838,282,0),
        new Vector3(1039,436,0)
    };

    private readonly Vector3 _cPos = new Vector3(0,108.2f,0);

    /// <summary>
    /// Cleared-marker positions, 12 entries matched one-to-one with _angle, so only indices 0 to 11
    /// can be shown cleared.
    /// </summary>
    private readonly Vector3[] _checkPos2 = new Vector3[] {
        new Vector3(-889,-388,0),
        new Vector3(-760,-400,0),
        new Vector3(-593.3f,-375.7f,0),
        new Vector3(-414.1f,-342.4f,0),
        new Vector3(-214.2f,-341.8f,0),
        new Vector3(-57,-338.6f,0),
        new Vector3(104.9f,-337.3f,0),
        new Vector3(205.6f,-348.5f,0),
        new Vector3(441.7f,-371.51f,0),
        new Vector3(554.4f,-379.8f,0),
        new Vector3(670,-394.4f,0),
        new Vector3(838,-416.4f,0)
    };

    private readonly float[] _angle = {
        0,
        -53.1f,
        40,
        -19.9f,
        0,
        -71.1f,
        20.49f,
        -0.6f,
        86.34f,
        -18.15f,
        -56.44f,
        8.11f
    };

    public void OnCheck()
    {
        YYSingleton<GameData>.Instance._GameManagers._Sounds.PlayCheck();
        LoadCheckBtn();
        Invoke("LoadAnim1", 1);
    }

    private void LoadAnim1()
    {
        _Anim1.GetComponent<Spine.Unity.SkeletonGraphic>().timeScale = 1;
    }

    private void LoadCheckBtn()
    {
        _CheckOs = new List<CheckOs>();
        int rabbitIndex = -1;
        for (int i = 0; i < YYSingleton<GameData>.Instance._maxPass; i++)
        {
            CheckOs temp = Instantiate(_CheckO, _CheckBtns).GetComponent<CheckOs>() ;
            _CheckOs.Add(temp);
            temp.transform.localPosition = _checkPos[i];
            int checkV = 0;
            // Example: with record 4 and _maxPass 13, markers 0 to 3 get type 2. Marker 4 gets
            // type 1 and holds the rabbit, and markers 5 to 12 get type 0.
            if(i < YYSingleton<GameData>.Instance._clearanceCkeck)
            {
                checkV = 2;
                temp.transform.localPosition = _checkPos2[i];
                temp.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, _angle[i]));
            }
            else if(i == YYSingleton<GameData>.Instance._clearanceCkeck)
            {
                checkV = 1;
                rabbitIndex = i;
            }
            temp.OnCheck(i, checkV, this);
        }
        // No rabbit is placed when _beginCheckV equals the 12 cleared positions. If no marker is
        // playable, the rabbit goes to _beginCheckV, and only on return from a pass.
        if (_beginCheckV != _checkPos2.Length)
        {
            if (rabbitIndex == -1 && _isCome)
            {
                rabbitIndex = _beginCheckV;
                Transform rabbit = Instantiate(_Rabbit, _CheckBtns).transform;
                rabbit.localPosition = _checkPos[rabbitIndex] + _cPos;
                _RabbitAnim = rabbit.Find("Tuzi").GetComponent<RabbitAnim>();
                _RabbitAnim.OnRabbit(this);
            }
            else if (rabbitIndex != -1)
            {
                Transform rabbit = Instantiate(_Rabbit, _CheckBtns).transform;
                rabbit.localPosition = _checkPos[rabbitIndex] + _cPos;
                _RabbitAnim = rabbit.Find("Tuzi").GetComponent<RabbitAnim>();
                _RabbitAnim.OnRabbit(this);
            }
        }
        HandleCheck();
    }

    /// <summary>
    /// Runs once per return, and animates only if the record moved past _beginCheckV. The newly
    /// cleared markers are reset to their locked look so the change can be replayed. Example:
    /// playing pass 4 with record 3 raises the record to 4, so marker 3 is reset and the rabbit
    /// starts there.
    /// </summary>
    private void HandleCheck()
    {
        if (!_isCome)
        {
            return;
        }
        _isCome = false;
        if (_beginCheckV >= YYSingleton<GameData>.Instance._clearanceCkeck)
        {
            return;
        }
        _RabbitAnim._Rabbit.localPosition = _checkPos[_beginCheckV] + _cPos;
        for (int i = _beginCheckV; i < YYSingleton<GameData>.Instance._clearanceCkeck; i++)
        {
            _CheckOs[i].Load(0);
            _CheckOs[i].transform.localPosition = _checkPos[i];
            _CheckOs[i].transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            _CheckOs[i].GetComponent<FloatingObj>().enabled = false;
        }
        Invoke("PlayRabbitAnim", 0.5f);
    }

    private void PlayRabbitAnim()
    {
        _RabbitAnim.Jump(_beginCheckV + 1);
        StartCoroutine("IE_PlayCheckAnim");
    }

    /// <summary>
    /// Waits a second, fades the marker out, moves and rotates it to its cleared slot, and fades it
    /// back in. It then advances _beginCheckV and chains another jump one second later while still
    /// below the record.
    /// </summary>
    private IEnumerator IE_PlayCheckAnim()
    {
        CanvasGroup canvasGroup = _CheckOs[_beginCheckV].GetComponent<CanvasGroup>();
        yield return new WaitForSeconds(1);
        while (canvasGroup.alpha > 0)
        {
            canvasGroup.alpha -= 0.1f;
            yield return 0;
        }
        _CheckOs[_beginCheckV].transform.localPosition = _checkPos2[_beginCheckV];
        _CheckOs[_beginCheckV].transform.localRotation = Quaternion.Euler(new Vector3(0, 0, _angle[_beginCheckV]));
        _CheckOs[_beginCheckV].GetComponent<FloatingObj>().enabled = true;
        _CheckOs[_beginCheckV].Load(2);
        while (canvasGroup.alpha < 1)
        {
            canvasGroup.alpha += 0.1f;
            yield return 0;
        }
        _beginCheckV++;
        if (_beginCheckV < YYSingleton<GameData>.Instance._clearanceCkeck)
        {
            Invoke("PlayRabbitAnim", 1f);
        }
    }

    public void BackClick()
    {
        YYSingleton<GameData>.Instance._GameManagers.CheckBackClick();
    }

    /// <summary>
    /// Destroys every child of _CheckBtns, including the rabbit; Destroy takes effect at the end of
    /// the frame, so childCount stays fixed during the loop.
    /// </summary>
    public void Clear()
    {
        for(int i = 0; i < _CheckBtns.childCount; i++)
        {
            Destroy(_CheckBtns.GetChild(i).gameObject);
        }
    }

    public Vector3 GetCheckPos(int i)
    {
        return _checkPos[i] + _cPos;
    }
}
