using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The game's state: progress, kept in a small file in persistentDataPath, and the level data of
/// StreamingAssets/PassData.json, one entry per level.
/// </summary>
public class GameData
{
    public GameManagers _GameManagers;

    public int _maxPass = 12;

    /// <summary>
    /// The level being played, from 1.
    /// </summary>
    public int _currPassV = 1;

    public int _clearanceCkeck = 0;

    public int _tipsNum = 0;

    private readonly string _filePath = Path.Combine(Application.persistentDataPath, "FileData.json");

    private readonly JArray _passData;

    public GameData()
    {
        if (File.Exists(_filePath))
        {
            JObject fileData = JObject.Parse(File.ReadAllText(_filePath));
            _clearanceCkeck = (int)fileData["_clearanceCkeck"];
            _tipsNum = (int)fileData["_tipsNum"];
        }
        _passData = JArray.Parse(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "PassData.json")));
    }

    public void SaveFileData()
    {
        JObject fileData = new JObject();
        fileData["_clearanceCkeck"] = _clearanceCkeck;
        fileData["_tipsNum"] = _tipsNum;
        File.WriteAllText(_filePath, fileData.ToString());
    }

    private JToken GetPassData(string key)
    {
        return _passData[_currPassV - 1][key];
    }

    public string[] GetPassDataStringArr(string key)
    {
        return GetPassData(key).ToObject<string[]>();
    }

    public string[][] GetPassDataStringArr2(string key)
    {
        return GetPassData(key).ToObject<string[][]>();
    }

    public int[] GetPassDataIntArr(string key)
    {
        return GetPassData(key).ToObject<int[]>();
    }

    /// <summary>
    /// Each Vector3 is stored as [x, y, z].
    /// </summary>
    public Vector3[][] GetPassDataVector3Arr(string key)
    {
        return GetPassData(key).ToObject<float[][][]>().Select(row => row.Select(v => new Vector3(v[0], v[1], v[2])).ToArray()).ToArray();
    }

    /// <summary>
    /// Each Vector2 is stored as [x, y].
    /// </summary>
    public Vector2[][] GetPassDataVector2Arr(string key)
    {
        return GetPassData(key).ToObject<float[][][]>().Select(row => row.Select(v => new Vector2(v[0], v[1])).ToArray()).ToArray();
    }
}
