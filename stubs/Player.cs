// Stand-in for the Unity player: builds the scene that the Unity editor would hold, then reads input
// commands from standard input, one a line, and runs a frame after each. The game's start.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Unlike a Unity player, no frames run on their own: time moves only as commands arrive, and
    /// the loop ends when standard input ends or Quit is called.
    /// </summary>
    public static void Main()
    {
        Build();
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    private static GameObject Add(Transform parent, string name, params Type[] types)
    {
        var o = new GameObject(name, types);
        o.transform.parent = parent;
        return o;
    }

    private static Button AddButton(Transform parent, string name, UnityAction click)
    {
        var b = Add(parent, name, typeof(Image), typeof(Button), typeof(BtnAnim), typeof(BtnSounds)).GetComponent<Button>();
        b.onClick.AddListener(click);
        return b;
    }

    /// <summary>Loads the scene afresh and runs its first frame.</summary>
    public static void Build()
    {
        Engine.Roots.Clear();
        Engine.Timers.Clear();
        Engine.Doomed.Clear();
        Time.time = 0;
        Input.mousePosition = new Vector3(0, 0, 0);
        Input.held = Input.down = Input.up = false;
        Input.scroll = 0;
        Cursor.visible = true;
        Application.quit = false;

        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var checkO = Add(prefabs.transform, "CheckO", typeof(CheckOs), typeof(FloatingObj), typeof(CanvasGroup)).GetComponent<CheckOs>();
        checkO.GetComponent<FloatingObj>().enabled = false;
        checkO._Img1 = AddButton(checkO.transform, "Img1", checkO.BtnClick).GetComponent<Image>();
        checkO._Btn1 = AddButton(checkO.transform, "Btn1", checkO.BtnClick);
        checkO._Img2 = Add(checkO.transform, "Img2", typeof(Image)).GetComponent<Image>();
        var rabbit = Add(prefabs.transform, "Rabbit");
        Add(rabbit.transform, "Tuzi", typeof(RabbitAnim));
        var beginSpot = Add(prefabs.transform, "BeginSpot", typeof(Image), typeof(BeginSpots));
        var bySpot = Add(prefabs.transform, "BySpot", typeof(Image), typeof(BySpots));
        var line = Add(prefabs.transform, "Line", typeof(Image));
        line.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 10);

        var game = new GameObject("Game", typeof(GameManagers), typeof(Sounds), typeof(AudioSource));
        var managers = game.GetComponent<GameManagers>();
        managers._Sounds = game.GetComponent<Sounds>();
        managers._Sounds._AudioSource = game.GetComponent<AudioSource>();
        managers._Sounds._ButtonClip = new AudioClip { name = "button" };
        managers._Sounds._CheckClip = new AudioClip { name = "check" };

        var camera = Add(game.transform, "Camera", typeof(Camera), typeof(CameraSize), typeof(CameraMove)).GetComponent<CameraSize>();
        camera._Camera = camera.GetComponent<Camera>();
        camera._CameraMove = camera.GetComponent<CameraMove>();
        var cursor = Add(game.transform, "Cursor", typeof(CursorImg)).GetComponent<CursorImg>();
        cursor.myCursor = new Texture2D { name = "cursor" };
        cursor.myClickCursor = new Texture2D { name = "cursorClick" };

        var covers = Add(game.transform, "Cover", typeof(Covers)).GetComponent<Covers>();
        managers._Cover = covers.gameObject;
        AddButton(covers.transform, "Play", covers.PlayClick);
        AddButton(covers.transform, "Exit", covers.ExitClick);

        var checks = managers._Checks = Add(game.transform, "Map", typeof(Checks)).GetComponent<Checks>();
        checks._CheckO = checkO.gameObject;
        checks._Rabbit = rabbit;
        checks._CheckBtns = Add(checks.transform, "CheckBtns").transform;
        checks._Anim1 = Add(checks.transform, "Anim1", typeof(SkeletonGraphic));
        checks._Anim1.GetComponent<SkeletonGraphic>().timeScale = 0;
        AddButton(checks.transform, "Back", checks.BackClick);
        checks.gameObject.SetActive(false);

        var passs = managers._Passs = Add(game.transform, "Level", typeof(Passs)).GetComponent<Passs>();
        passs._RoleAnims = Enumerable.Range(0, 4).Select(i => Add(passs.transform, "Role" + i)).ToArray();
        passs.PlayRoleAnim(-1);
        passs._JoinSpots = Add(passs.transform, "JoinSpots", typeof(JoinSpots)).GetComponent<JoinSpots>();
        passs._JoinSpots._Spots = Add(passs._JoinSpots.transform, "Spots").transform;
        passs._JoinSpots._BeginSpot = beginSpot;
        passs._JoinSpots._BySpot = bySpot;
        passs._JoinSpots._Line = line;
        var battles = passs._Battles = Add(passs.transform, "Battles", typeof(Battles)).GetComponent<Battles>();
        battles._CombinationO = Add(battles.transform, "Combination").transform;
        battles._AssemblyImgs = new[] { "Part1", "Part2" }.Select(n => Add(battles._CombinationO, n, typeof(Image)).transform).ToArray();
        battles._HandleImg = new[] { "Handle1", "Handle2" }.Select(n => Add(battles._CombinationO, n, typeof(Image)).GetComponent<Image>()).ToArray();
        battles.AssemblyEventImgs = new[]
        {
            AddButton(battles._CombinationO, "Event1", battles.AssemblyEventImg1Click).transform,
            AddButton(battles._CombinationO, "Event2", battles.AssemblyEventImg2Click).transform
        };
        battles._CombinationImg = AddButton(battles.transform, "CombinationImg", battles.CombinationImgClick).GetComponent<Image>();
        battles._CombinationImg.gameObject.AddComponent<CanvasGroup>();
        AddButton(battles.transform, "Again", passs.AgainClick);
        AddButton(battles.transform, "Tips", passs.TipsClick);
        passs._TipsImg = AddButton(battles.transform, "TipsImg", passs.CloseTipsClick).GetComponent<Image>();
        passs._Turn = AddButton(passs.transform, "Turn", managers.PassClearanceClick).gameObject;
        passs._LBtn = AddButton(passs.transform, "L", passs.LClick);
        passs._FBtn = AddButton(passs.transform, "F", passs.FClick);
        passs.gameObject.SetActive(false);

        camera._CameraShield = Add(game.transform, "Shield", typeof(Image)).GetComponent<Image>();
        Engine.Roots.Add(game);
        Engine.Roots.Add(prefabs);
        Engine.Frame();
    }

    /// <summary>Names objects below the roots, '/' between names; '#N' is the N-th child.</summary>
    public static GameObject Find(string path)
    {
        Transform t = null;
        foreach (string part in path.Split('/'))
        {
            IEnumerable<Transform> list = t == null ? Engine.Roots.SelectMany(r => r.transform.children) : t.children;
            t = part.StartsWith("#") && int.TryParse(part.Substring(1), out int i) ? list.ElementAtOrDefault(i) : list.FirstOrDefault(c => c.gameObject.name == part);
            if (t == null)
            {
                return null;
            }
        }
        return t.gameObject;
    }

    /// <summary>Does one command, then runs a frame (wait S runs S seconds of them).</summary>
    public static void Run(string command)
    {
        string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var v = new float[w.Length];
        bool numbers = w.Length > 0 && Enumerable.Range(1, w.Length - 1).All(i => float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]));
        int frames = 1;
        switch (w.Length == 0 ? "" : w[0] + " " + (w.Length - 1))
        {
            case "click 1":
            case "down 1":
            case "up 1":
            case "enter 1":
            case "exit 1":
                Pointer(w[0], w[1]);
                break;
            case "mouse 2" when numbers:
                Input.mousePosition = new Vector3(v[1], v[2], 0);
                break;
            case "press 0":
                Input.held = Input.down = true;
                break;
            case "release 0":
                Input.held = false;
                Input.up = true;
                break;
            case "scroll 1" when numbers:
                Input.scroll = v[1];
                break;
            case "wait 1" when numbers:
                // Frames here last exactly 1/60 s, so a wait is rounded to whole frames: wait 0.5
                // runs 30 frames, and wait 0.001 runs none beyond the usual one.
                frames = (int)Math.Round(v[1] * 60);
                break;
            case "show 0":
                Console.WriteLine("cursor " + (Cursor.texture?.name ?? "default") + (Cursor.visible ? "" : " hidden"));
                Engine.Roots.ForEach(r => Show(r.transform, 0));
                break;
            default:
                Console.WriteLine("bad command: " + command);
                break;
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            Input.down = Input.up = false;
            Input.scroll = 0;
        }
    }

    /// <summary>As the event system: only an active object whose Image (if any) is on and a raycast target.</summary>
    private static void Pointer(string verb, string path)
    {
        GameObject o = Find(path);
        Image image = o?.GetComponent<Image>();
        // Unlike Unity's GraphicRaycaster, which hits only a Graphic that is a raycast target, an
        // object with no Image still takes the pointer here, and no CanvasGroup is consulted.
        if (o == null || !o.activeInHierarchy || image != null && (!image.enabled || !image.raycastTarget))
        {
            Console.WriteLine((o == null ? "no object: " : "takes no pointer: ") + path);
            return;
        }
        var e = new PointerEventData();
        if (verb == "click" || verb == "down")
        {
            // Handlers run only on the object named by the path; Unity picks the topmost object
            // under the pointer and hands an event it does not handle up to the nearest parent
            // that does.
            o.components.OfType<IPointerDownHandler>().ToList().ForEach(h => h.OnPointerDown(e));
        }
        if (verb == "click" || verb == "up")
        {
            o.components.OfType<IPointerUpHandler>().ToList().ForEach(h => h.OnPointerUp(e));
        }
        if (verb == "enter")
        {
            o.components.OfType<IPointerEnterHandler>().ToList().ForEach(h => h.OnPointerEnter(e));
        }
        if (verb == "exit")
        {
            o.components.OfType<IPointerExitHandler>().ToList().ForEach(h => h.OnPointerExit(e));
        }
        Button button = o.GetComponent<Button>();
        // Here down, up and onClick all come from one command in one frame, and a disabled Button
        // component still clicks; Unity's Button clicks from its own pointer-click handler, only
        // when it is both active and interactable.
        if (verb == "click" && button != null && button.interactable)
        {
            button.onClick.Invoke();
        }
    }

    private static string N(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

    /// <summary>An active object a line: name, local position, and what differs from default.</summary>
    private static void Show(Transform t, int depth)
    {
        GameObject o = t.gameObject;
        if (!o.activeSelf)
        {
            return;
        }
        string s = new string(' ', depth * 2) + o.name + " (" + N(t.localPosition.x) + ", " + N(t.localPosition.y) + ")";
        Image image = o.GetComponent<Image>();
        if (image != null)
        {
            s += (image.overrideSprite != null ? " sprite " + image.overrideSprite.name : "") + (image.enabled ? "" : " image off") + (image.raycastTarget ? "" : " not clickable");
        }
        Button button = o.GetComponent<Button>();
        s += button != null && !button.interactable ? " not interactable" : "";
        CanvasGroup group = o.GetComponent<CanvasGroup>();
        s += group != null && group.alpha != 1 ? " alpha " + N(group.alpha) : "";
        s += t.localRotation.eulerAngles.z != 0 ? " rotation " + N(t.localRotation.eulerAngles.z) : "";
        s += t.localScale.x != 1 || t.localScale.y != 1 ? " scale " + N(t.localScale.x) + "," + N(t.localScale.y) : "";
        Vector2 size = ((RectTransform)t).sizeDelta;
        s += size.x != 0 || size.y != 0 ? " size " + N(size.x) + "x" + N(size.y) : "";
        Camera camera = o.GetComponent<Camera>();
        s += camera != null ? " camera size " + N(camera.orthographicSize) : "";
        SkeletonGraphic anim = o.GetComponent<SkeletonGraphic>();
        s += anim != null ? " timeScale " + N(anim.timeScale) : "";
        Console.WriteLine(s);
        t.children.ForEach(c => Show(c, depth + 1));
    }
}
