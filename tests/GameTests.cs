/*
 * Drives the game without a screen through Player, which builds the scene and runs text commands
 * such as click, enter, down, up, mouse, press, release, scroll, wait and show. The tests then
 * check scene objects, GameData fields and printed output. Every test starts from a fresh temp
 * data folder and a rebuilt scene. Parallel runs are switched off because all tests share the
 * static GameData singleton, Console.Out and the scene. Small helpers chain into PlayLevel1, which
 * opens level 1, joins the dots and assembles the parts.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job through the scene that Player builds and the commands it reads.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Adding a number to this prefix names one child, so Spots + 1 gives
    /// "Level/JoinSpots/Spots/#1".
    /// </summary>
    private const string Spots = "Level/JoinSpots/Spots/#";

    /// <summary>
    /// Event1, Event2 and Part1 are added to this prefix to reach the assembly pieces.
    /// </summary>
    private const string Parts = "Level/Battles/Combination/";

    /// <summary>
    /// This is read again on each access, so after Restart it gives whatever instance the singleton
    /// holds at that point, not an old reference.
    /// </summary>
    private static GameData Data => YYSingleton<GameData>.Instance;

    public GameTests()
    {
        // xUnit makes a new instance of the class for each test, so each test gets its own data
        // folder and cannot see progress saved by another test.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "GameTests", Guid.NewGuid().ToString());
        Restart();
    }

    private static void Restart()
    {
        // Clears the private static instance so the next read does not reuse the old GameData.
        // ProgressSurvivesARestart depends on this to show that progress is loaded again and not
        // just kept in memory.
        typeof(YYSingleton<GameData>).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Player.Build();
    }

    private static string Output(Action action)
    {
        // The current writer is kept so it can be put back afterwards.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // This is restored in finally so that a failing action does not leave the console
            // redirected for later tests.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Runs the commands in order and returns everything they printed. Tests look in that text for
    /// messages such as "takes no pointer" or "sound: button".
    /// </summary>
    private static string Run(params string[] commands) => Output(() => Array.ForEach(commands, Player.Run));

    private static GameObject Find(string path) => Player.Find(path);

    private static T Get<T>(string path) => Player.Find(path).GetComponent<T>();

    /// <summary>
    /// Prepend puts the press on dot #0 first, then the pointer enters dots 1, 2, 5, 4, 3, 6, 7 and
    /// 8 in that order. After this, JoinSpots is inactive and Battles is active.
    /// </summary>
    private static void Draw() => Run(new[] { 1, 2, 5, 4, 3, 6, 7, 8 }.Select(i => "enter " + Spots + i).Prepend("down " + Spots + 0).ToArray());

    /// <summary>Level 1: two parts, then one.</summary>
    private static void Assemble() => Run("click " + Parts + "Event1", "click Level/Battles/CombinationImg", "click " + Parts + "Event2",
        "click Level/Battles/CombinationImg", "wait 2", "click " + Parts + "Event1", "click Level/Battles/CombinationImg");

    /// <summary>
    /// Leaves level 1 cleared, with Level/Turn shown.
    /// </summary>
    private static void PlayLevel1()
    {
        Run("click Cover/Play", "click Map/CheckBtns/#0/Img1");
        Draw();
        Assemble();
    }

    [Fact]
    public void PlayOpensTheMapAndExitQuits()
    {
        Run("click Cover/Play");
        Assert.False(Find("Cover").activeSelf);
        // Thirteen children are checked, but only 12 of them carry CheckOs; #12 holds the rabbit,
        // Tuzi, instead.
        Assert.Equal(12, Enumerable.Range(0, 13).Count(i => Get<CheckOs>("Map/CheckBtns/#" + i) != null));
        // Main reads commands from Console.In. Its output must end with "quit", and Cover ends up
        // active, so the Play click after Exit has no effect.
        Console.SetIn(new StringReader("click Cover/Exit\nclick Cover/Play\n"));
        Assert.EndsWith("quit" + Environment.NewLine, Output(Player.Main));
        Assert.True(Find("Cover").activeSelf);
    }

    [Fact]
    public void MapMarkersFollowProgress()
    {
        // With two levels marked cleared, marker #1 shows Btn1 and the check2 sprite, marker #3
        // takes no clicks, and #2/Img1 opens level 3. So _currPassV is the marker index plus one.
        Data._clearanceCkeck = 2;
        Run("click Cover/Play");
        Assert.True(Find("Map/CheckBtns/#1/Btn1").activeSelf);
        Assert.Equal("Check/check2", Get<Image>("Map/CheckBtns/#1/Img2").overrideSprite.name);
        Assert.Equal(-760f, Find("Map/CheckBtns/#1").transform.localPosition.x);
        Assert.Equal(-508f, Find("Map/CheckBtns/#12/Tuzi").GetComponent<RabbitAnim>()._Rabbit.localPosition.x);
        Assert.Contains("takes no pointer", Run("click Map/CheckBtns/#3/Img1"));
        Run("click Map/Back");
        Assert.True(Find("Cover").activeSelf);
        Run("click Cover/Play");
        // Opening the map again must not add more markers.
        Assert.Equal(13, Find("Map/CheckBtns").transform.childCount);
        Run("click Map/CheckBtns/#2/Img1");
        Assert.True(Find("Level/JoinSpots").activeSelf);
        Assert.Equal(3, Data._currPassV);
    }

    [Fact]
    public void ReturnAfterAClearMovesTheMarkerAndTheRabbit()
    {
        PlayLevel1();
        Run("click Level/Turn");
        // The marker's starting position is checked before the wait, so the start and the end of
        // its move are tested apart.
        Assert.Equal(-808f, Find("Map/CheckBtns/#0").transform.localPosition.x);
        // Four seconds is enough for the marker and the rabbit to reach their end positions.
        Run("wait 4");
        Vector3 marker = Find("Map/CheckBtns/#0").transform.localPosition;
        Assert.Equal(-889f, marker.x);
        Assert.InRange(marker.y, -398f, -378f);
        Assert.True(Find("Map/CheckBtns/#0/Btn1").activeSelf);
        Assert.Equal(1f, Get<CanvasGroup>("Map/CheckBtns/#0").alpha);
        Vector3 rabbit = Find("Map/CheckBtns/#12").transform.localPosition;
        Assert.Equal(-669f, rabbit.x);
        Assert.Equal(-15.8f, rabbit.y, 3);
    }

    [Fact]
    public void JoiningEveryDotStartsTheAssembly()
    {
        // With no press held, entering dot #1 still lights it.
        Run("click Cover/Play", "click Map/CheckBtns/#0/Img1", "enter " + Spots + 1);
        Assert.True(Get<Image>(Spots + 1).enabled);
        // After #2, the next dot in the Draw order is #5, so entering #4 is refused.
        Run("down " + Spots + 0, "enter " + Spots + 2, "enter " + Spots + 4);
        Assert.True(Get<Image>(Spots + 2).enabled);
        Assert.False(Get<Image>(Spots + 4).enabled);
        // Child #9 is a line added between dots, placed at (-100, 100) and turned -45 degrees.
        Transform line = Find(Spots + 9).transform;
        Assert.Equal((-100f, 100f, -45f), (line.localPosition.x, line.localPosition.y, line.localRotation.eulerAngles.z));
        // Entering #2 again and moving the mouse turns #2 off, and the line that follows the
        // pointer, #11, moves to x = 100.
        Run("enter " + Spots + 2, "mouse 960 540");
        Assert.False(Get<Image>(Spots + 2).enabled);
        Assert.Equal(100f, Find(Spots + 11).transform.localPosition.x);
        // Letting go removes the added lines, so only the 9 dots are left.
        Run("up " + Spots + 0);
        Assert.Equal(9, Find("Level/JoinSpots/Spots").transform.childCount);
        Assert.True(Get<Image>(Spots + 2).enabled && Get<Image>(Spots + 4).enabled);
        Draw();
        Assert.False(Find("Level/JoinSpots").activeSelf);
        Assert.True(Find("Level/Battles").activeSelf);
    }

    [Fact]
    public void AssemblingEveryStageClearsTheLevelOnce()
    {
        Run("click Cover/Play", "click Map/CheckBtns/#0/Img1");
        Draw();
        Image picture = Get<Image>("Level/Battles/CombinationImg");
        Assert.Equal("Res/Combination/c1_1", picture.overrideSprite.name);
        Assert.Contains("takes no pointer", Run("click Level/Battles/CombinationImg"));
        // The picked part follows the mouse with the cursor hidden. 860 minus the centre at 960
        // gives x = -100. Event2 is hidden while a part is held.
        Run("click " + Parts + "Event1", "mouse 860 440");
        Assert.False(Cursor.visible);
        Assert.Equal(-100f, Find(Parts + "Part1").transform.localPosition.x);
        Assert.False(Find(Parts + "Event2").activeSelf);
        Run("click Level/Battles/CombinationImg");
        Assert.True(Cursor.visible);
        Assert.Equal("Res/Distinguish/d1_1a", picture.overrideSprite.name);
        Run("click " + Parts + "Event2", "click Level/Battles/CombinationImg");
        Assert.Equal("Res/Effect/e1_1", picture.overrideSprite.name);
        // The effect image turns into the next stage, c1_2, after two seconds.
        Run("wait 2");
        Assert.Equal("Res/Combination/c1_2", picture.overrideSprite.name);
        Assert.True(Find("Level/Role1").activeSelf);
        Run("click " + Parts + "Event1", "click Level/Battles/CombinationImg");
        Assert.True(Find("Level/Role3").activeSelf && Find("Level/Turn").activeSelf);
        // Clearing sets both progress and tips to 1, and a new GameData reads the saved 1 back.
        Assert.Equal((1, 1), (Data._clearanceCkeck, Data._tipsNum));
        Assert.Equal(1, new GameData()._clearanceCkeck);
        Run("click Level/Battles/Again");
        Assert.True(Find("Level/Role3").activeSelf);
        // Playing the level again shows e1_2 but does not add another tip.
        Assemble();
        Assert.Equal("Res/Effect/e1_2", picture.overrideSprite.name);
        Assert.Equal(1, Data._tipsNum);
    }

    [Fact]
    public void LevelButtonsFollowProgressAndTips()
    {
        Data._clearanceCkeck = 1;
        // With level 1 cleared, F moves on to level 2 and L stays off while on level 1.
        Run("click Cover/Play", "click Map/CheckBtns/#0/Btn1");
        Assert.False(Get<Button>("Level/L").interactable);
        Assert.True(Get<Button>("Level/F").interactable);
        Run("click Level/F");
        Assert.Equal(2, Data._currPassV);
        Assert.True(Get<Button>("Level/L").interactable);
        Assert.False(Get<Button>("Level/F").interactable);
        Draw();
        // With no tips left, the hint image stays hidden.
        Run("click Level/Battles/Tips");
        Assert.False(Find("Level/Battles/TipsImg").activeSelf);
        Data._tipsNum = 1;
        Run("click Level/Battles/Tips");
        Assert.Equal("Res/Effect/e2_1", Get<Image>("Level/Battles/TipsImg").overrideSprite.name);
        // Using a tip saves the count back down to 0.
        Assert.Equal(0, new GameData()._tipsNum);
        Run("click Level/Battles/TipsImg", "click Level/L");
        Assert.False(Find("Level/Battles/TipsImg").activeSelf);
        Assert.Equal(1, Data._currPassV);
        Assert.True(Find("Level/JoinSpots").activeSelf);
    }

    [Fact]
    public void WheelZoomsAndDragPansWithinLimits()
    {
        Camera camera = Get<Camera>("Camera");
        // Thirty wheel steps stop the zoom at size 2, and while zoomed in Shield blocks raycasts.
        Run(Enumerable.Repeat("scroll 1", 30).ToArray());
        Assert.Equal(2f, camera.orthographicSize);
        Assert.True(Get<Image>("Shield").raycastTarget);
        // The drag is stopped at x = -0.5, and moving the mouse after release does not pan.
        Run("mouse 960 540", "press", "mouse 1060 540", "mouse 3000 540", "release", "mouse 0 540");
        Assert.Equal(-0.5f, camera.transform.localPosition.x, 3);
        // Zooming all the way out to size 5 sets the camera back to x = 0 and turns the shield
        // off.
        Run(Enumerable.Repeat("scroll -1", 30).ToArray());
        Assert.Equal(5f, camera.orthographicSize);
        Assert.False(Get<Image>("Shield").raycastTarget);
        Assert.Equal(0f, camera.transform.localPosition.x);
    }

    [Fact]
    public void ButtonsGrowOnHoverShrinkOnPressAndSound()
    {
        Transform play = Find("Cover/Play").transform;
        Run("enter Cover/Play");
        Assert.Equal(1.1f, play.localScale.x);
        Assert.Contains("sound: button", Run("down Cover/Play"));
        Assert.Equal(0.9f, play.localScale.x);
        Run("up Cover/Play", "exit Cover/Play");
        // A button that is not interactable still plays its sound but keeps scale 1.
        Get<Button>("Cover/Play").interactable = false;
        Assert.Contains("sound: button", Run("enter Cover/Play", "down Cover/Play"));
        Assert.Equal(1f, play.localScale.x);
    }

    [Fact]
    public void CursorTurnsToTheClickCursorWhileTheButtonIsHeld()
    {
        Assert.StartsWith("cursor cursor" + Environment.NewLine, Run("show"));
        // The short wait lets the cursor change before show reports it.
        Assert.StartsWith("cursor cursorClick", Run("press", "wait 0.02", "show"));
        Assert.StartsWith("cursor cursor" + Environment.NewLine, Run("release", "wait 0.02", "show"));
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        // After a restart, the cleared marker and the earned tip come back from saved data.
        PlayLevel1();
        Restart();
        Run("click Cover/Play");
        Assert.True(Find("Map/CheckBtns/#0/Btn1").activeSelf);
        Assert.Equal(1, Data._tipsNum);
    }
}
