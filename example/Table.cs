// The engine's part, for the example and the tests: it builds the scene that the game's code
// implies, with blank placeholders for the art, loads it, and plays touches on it frame by frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each Chips value names a pair of MoveCube fields and scene objects. For 10, the field f_10 gets
/// the button Fishka_10 and the field St10 gets the object St10.
/// </summary>
public class Table
{
    const float Step = 1 / 60f;
    static readonly int[] Chips = { 1, 5, 10, 50, 100, 500, 1000, 10000 };
    /// <summary>
    /// A country's position in this array becomes its flag's index, so NO COUNTRY carries flag 0
    /// and Canada carries flag 9.
    /// </summary>
    static readonly string[] Countries = { "NO COUNTRY", "Russia", "Ukraine", "Belarus", "Kazakhstan", "Germany", "France", "Norway", "USA", "Canada" };
    // The game's static state as the application loads it, taken before any of its code runs.
    static readonly Dictionary<FieldInfo, object> Loaded = typeof(Global).GetFields(BindingFlags.Public | BindingFlags.Static).ToDictionary(f => f, f => f.GetValue(null));
    public readonly MoveCube game;
    public readonly ServerWork server;
    readonly Camera camera;

    // Starts the application on a screen of that size, with ServerWork pointed at the score server.
    public Table(string scoreServerUrl, int width = 800, int height = 480)
    {
        Host.Clear();
        // These values are restored before anything else. That way a second Table in the same
        // process starts from the values the application loaded, not from those the last game left
        // behind.
        foreach (KeyValuePair<FieldInfo, object> field in Loaded) field.Key.SetValue(null, field.Value);
        Screen.width = width;
        Screen.height = height;

        exAtlas atlas = new exAtlas();
        // Screens are shown by where they stand. A screen at x 100000 or -100000 is far off the
        // camera, and State names the one standing within 1000 of x 0, so the menu at 0 is shown
        // first.
        GameObject menu = Make("StolTopAndName", null, 0, 0), table = Make("StolGame", null, 100000, 0);
        GameObject top = Make("StolTop", null, 100000, 0), exit = Make("StolExit", null, 100000, 0);
        GameObject stol = Make("Stol", table, 0, -60);
        game = stol.AddComponent<MoveCube>();
        server = stol.AddComponent<ServerWork>();
        stol.AddComponent<Fluricontroll>();
        game.atlas = server.atlas = atlas;
        // MainCam is also Camera.mainCamera, and ScreenPoint projects through it to find where an
        // object is touched.
        camera = Camera.mainCamera = game.MainCam = Part<Camera>("MainCam", null, 0, 0, -500);
        game.TextCam = Part<Camera>("TextCam", null, 0, 0, -500);
        game.RecCam = Part<Camera>("RecCam", null, 0, 0, -500);
        game.CountryCam = Part<Camera>("CountryCam", null, 0, 0, -500);
        game.PadeIO = Part<GUITexture>("PadeIO", null, 0, 0);
        game.GT = Part<GUIText>("GT", null, 0, 0);
        game.GT2 = Part<GUIText>("GT2", null, 0, 0);
        game.MobClick1 = Make("MobClick1", null, 0, 0);
        game.MobClick2 = Make("MobClick2", null, 0, 0);
        game.MobClick3 = Make("MobClick3", null, 0, 0);
        // Inactive banners are skipped by GameObject.Find, by Physics.Raycast and by the host's
        // Update calls.
        foreach (GameObject banner in new[] { game.MobClick1, game.MobClick2, game.MobClick3 }) banner.SetActiveRecursively(false);

        // Each cup gets size 1, which gives a collider 2 wide and 1 high. The cups stand 3 units
        // apart in the table's local space, and State sorts them by x to print their order.
        game.Cube1 = Button("n1", stol, -3, 0, 0, 1);
        game.Cube2 = Button("n2", stol, 0, 0, 0, 1);
        game.Cube3 = Button("n3", stol, 3, 0, 0, 1);
        game.Left = Make("Left", stol, -1.5f, 0);
        game.Rigth = Make("Rigth", stol, 1.5f, 0);
        game.Centre = Make("Centre", stol, 0, 0);
        game.Sharik = Make("Sharik", stol, 0, -0.5f, 0.5f);

        game.StolTopAndName = menu;
        game.PlaySprite2 = Sprite("PLAY2", menu, -150);
        game.ExitSprite2 = Sprite("EXIT2", menu, -150);
        Button("Inputname", menu, -150, 100);
        Button("EnterName", menu, 150, 100);
        Button("EnterCountry", menu, 0, 20);
        game.NickName = Part<exSpriteFont>("NickName", menu, -150, 150);
        game.SprNick = Part<exSpriteFont>("SprNick", menu, 150, 150);
        game.YourCountry = Part<exSprite>("YourCountry", menu, 100, 20);
        server.Place = Part<exSpriteFont>("Place", menu, 0, -60);

        game.StolGame = table;
        game.PlaySprite = Sprite("Play", table, 0);
        game.TopSprite = Sprite("Top", table, 100);
        game.ExitSprite = Sprite("Exit", table, 0);
        game.NewSprite = Sprite("NewGame", table, 100);
        game.AddSprite = Sprite("AddHexagon", table, 0);
        // RePlay and X2 start at x 10000, off the screen. State reports whether the game has moved
        // them onto it.
        game.Replay22 = Button("RePlay", table, 10000, -70);
        game.X22 = Button("X2", table, 10000, -140);
        Button("Chancel Bet", table, -300, -130);
        for (int i = 0; i < Chips.Length; i++)
        {
            // GetField gives null when MoveCube has no public field of that name, and the SetValue
            // call on it then throws. At i 2, Fishka_10 stands at x -140 and St10 at x -70.
            typeof(MoveCube).GetField("f_" + Chips[i]).SetValue(game, Button("Fishka_" + Chips[i], table, -300 + 80 * i, -200));
            typeof(MoveCube).GetField("St" + Chips[i]).SetValue(game, Make("St" + Chips[i], table, -150 + 40 * i, -110));
        }
        game.Stavka = new List<GameObject>();
        game.TotalBET = Part<exSpriteFont>("TotalBET", table, 0, 200);
        game.TotalBalance = Part<exSpriteFont>("TotalBalance", table, 0, 230);

        game.StolTop = top;
        game.TList = server.TopName = Part<exSpriteFont>("TopList", top, -100, -200, 50);
        // This collider is 200 by 1269, far taller than the 40 that Button gives, so
        // Physics.Raycast hits the list along its whole length.
        game.TList.gameObject.AddComponent<Collider>().size = new Vector3(200, 1269, 10);
        game.TPList = server.TopBalance = Part<exSpriteFont>("TopBalance", top, 100, -200);
        Button("Back", top, -370, 200);
        for (int i = 1; i <= 3; i++)
        {
            // Rows 1 to 3 stand at y 150, 100 and 50. In each row, the name, balance and flag sit
            // at x -200, 0 and 200.
            typeof(ServerWork).GetField("TopName" + i).SetValue(server, Part<exSpriteFont>("TopName" + i, top, -200, 200 - 50 * i));
            typeof(ServerWork).GetField("TopBalance" + i).SetValue(server, Part<exSpriteFont>("TopBalance" + i, top, 0, 200 - 50 * i));
            typeof(ServerWork).GetField("TopFlag" + i).SetValue(server, Part<exSprite>("TopFlag" + i, top, 200, 200 - 50 * i));
        }

        game.StolExit = exit;
        Button("Yes", exit, -100, 0);
        Button("No", exit, 100, 0);
        Button("MoreGame", exit, -100, -100);
        Button("Mark", exit, 100, -100);

        game.HelpScreen = Make("HelpScreen", null, 100000, -225, 190);
        Button("StartGame", game.HelpScreen, -661, 25, -200);
        game.CountryPage = Make("CountryPage", null, -100000, 0);
        game.CountryList2 = Make("CountryList2", game.CountryPage, 67, 80);
        for (int i = 0; i < Countries.Length; i++)
            Part<exSprite>("flag", Button(Countries[i], game.CountryList2, 0, -60 * i), 0, 0).index = i;
        game.MinSdvigToSelect = 10;

        foreach (FieldInfo field in typeof(ServerWork).GetFields().Where(f => f.Name.EndsWith("Url")))
            field.SetValue(server, scoreServerUrl + Path.GetFileName((string)field.GetValue(server)));
        // Load runs every Awake and then every Start, only after all the fields above are set.
        // Settle then plays frames until the game waits for a touch.
        Host.Load();
        Settle();
    }

    static GameObject Make(string name, GameObject parent, float x, float y, float z = 0)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent == null ? null : parent.transform;
        // This is set after the parent, so the position is local to that parent. With no parent it
        // is the world position.
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    static T Part<T>(string name, GameObject parent, float x, float y, float z = 0) where T : Component, new()
    {
        return Make(name, parent, x, y, z).AddComponent<T>();
    }

    static GameObject Button(string name, GameObject parent, float x, float y, float z = 0, float size = 40)
    {
        GameObject button = Make(name, parent, x, y, z);
        // The box is twice as wide as it is high: the default size 40 gives 80 by 40, 10 deep.
        button.AddComponent<Collider>().size = new Vector3(size * 2, size, 10);
        return button;
    }

    // A button with a sprite, which the game places from the screen's size.
    static exSprite Sprite(string name, GameObject parent, float y)
    {
        exSprite sprite = Button(name, parent, 0, y).AddComponent<exSprite>();
        sprite.width = 100;
        return sprite;
    }

    // tap NAME, or drag NAME DY.
    public void Run(string command)
    {
        // For drag, the last word is the distance and the words between form the name: drag
        // TopList -300 moves from TopList 300 pixels down. Anything else, or a distance that
        // doesn't parse, prints the usage.
        string[] words = command.Split(' ');
        float dy;
        // Substring(4) drops "tap" and its space, so a name with spaces stays whole: tap Chancel
        // Bet touches Chancel Bet.
        if (words[0] == "tap" && words.Length > 1) Touch(command.Substring(4), 0);
        else if (words[0] == "drag" && words.Length > 2 && float.TryParse(words[words.Length - 1], out dy))
            Touch(string.Join(" ", words.Skip(1).Take(words.Length - 2)), dy);
        else Console.WriteLine("commands: tap NAME, drag NAME DY, quit");
    }

    // A touch begins where that object stands on the screen, moves dy pixels up and ends. Then
    // frames run until the game waits for a touch again.
    public bool Touch(string name, float dy)
    {
        GameObject target = GameObject.Find(name);
        // Find sees only active objects. A missing object and one off the screen are both
        // reported, and no frame is played.
        if (target == null || !OnScreen(target))
        {
            Console.WriteLine(name + " is not on the screen");
            return false;
        }
        Vector3 at = ScreenPoint(target), to = new Vector3(at.x, at.y + dy, 0);
        // Each phase takes its own frame, so a tap plays two frames and a drag three before Settle
        // runs.
        Frame(new Touch { position = at, phase = TouchPhase.Began });
        if (dy != 0) Frame(new Touch { position = to, phase = TouchPhase.Moved });
        Frame(new Touch { position = to, phase = TouchPhase.Ended });
        Settle();
        return true;
    }

    static void Frame(params Touch[] touches)
    {
        // Once Application.Quit has set quitting, no more frames run.
        if (!Host.quitting) Host.Frame(Step, touches);
    }

    // Runs frames until the game waits for a touch with its fades, tweens and requests over, two
    // frames in a row, since Update acts on a save state in the frame after it is set. A save or
    // load that the game keeps retrying ends the wait after two seconds.
    public void Settle()
    {
        for (int frames = 0, waited = 0, calm = 0; frames < 6000 && waited < 120 && calm < 2 && !Host.quitting; frames++)
        {
            // Both counters reset on any frame where the game is busy or has StopUpdate set. calm
            // also needs no tween running and no routine waking within a second.
            bool waits = (game.GameMode == GameRegim.WaitingTouch || game.GameMode == GameRegim.RollCountry) && !game.StopUpdate;
            waited = waits ? waited + 1 : 0;
            calm = waits && Host.Settled ? calm + 1 : 0;
            Frame();
        }
    }

    Vector3 ScreenPoint(GameObject target)
    {
        // This is world units per pixel. With the stub camera's orthographicSize of 255 on a
        // 480-pixel-high screen, 510 / 480 = 1.0625, so an object at the camera's x shows at pixel
        // 400 of 800.
        float unit = camera.orthographicSize * 2 / Screen.height;
        Vector3 at = target.transform.position, eye = camera.transform.position;
        // This is the inverse of Camera.ScreenPointToRay, so a touch at this point casts a ray
        // through the object's position.
        return new Vector3((at.x - eye.x) / unit + Screen.width / 2f, (at.y - eye.y) / unit + Screen.height / 2f, 0);
    }

    public bool OnScreen(GameObject target)
    {
        Vector3 at = ScreenPoint(target);
        return at.x >= 0 && at.x <= Screen.width && at.y >= 0 && at.y <= Screen.height;
    }

    public string State()
    {
        // The order breaks ties: the help screen or country page is named ahead of a table screen
        // that also stands near x 0. The result is "-" when no screen does.
        GameObject screen = new[] { game.HelpScreen, game.CountryPage, game.StolExit, game.StolGame, game.StolTop, game.StolTopAndName }
            .FirstOrDefault(g => Math.Abs(g.transform.position.x) < 1000);
        GameObject[] cups = new[] { game.Cube1, game.Cube2, game.Cube3 }.OrderBy(c => c.transform.localPosition.x).ToArray();
        // Sharik and the cups share the table as parent, so their local x values compare directly.
        // The ball is reported under the leftmost cup within 1 of its x, or as hidden when there
        // is none.
        GameObject ball = cups.FirstOrDefault(c => Math.Abs(c.transform.localPosition.x - game.Sharik.transform.localPosition.x) < 1);
        return string.Join(Environment.NewLine,
            "screen " + (screen == null ? "-" : screen.name) + ", mode " + game.GameMode + ", save " + game.GT2.text,
            game.TotalBalance.text + ", bet " + game.TotalBET.text + ", chips on the table: " + ChipsOnTable(),
            "chip buttons: " + ChipButtons(),
            "cups: " + string.Join(" ", cups.Select(c => c.name)) + ", ball " + (ball == null ? "hidden" : "under " + ball.name),
            "nickname " + game.NickName.text + ", country " + Global.Country + " (flag " + game.YourCountry.index + "), " + server.Place.text,
            "top: " + Top(server.TopName1, server.TopBalance1, server.TopFlag1) + " | " + Top(server.TopName2, server.TopBalance2, server.TopFlag2) +
                " | " + Top(server.TopName3, server.TopBalance3, server.TopFlag3),
            "RePlay " + (OnScreen(game.Replay22) ? "on" : "off") + " the screen, X2 " + (OnScreen(game.X22) ? "on" : "off") + " the screen");
    }

    public string ChipsOnTable()
    {
        // Stavka may still list chips that were destroyed, so only those still in the scene count.
        // St10(Clone) drops its first two letters and the suffix and prints as 10.
        return string.Join(" ", game.Stavka.Where(Host.InScene).Select(c => c.name.Substring(2).Replace("(Clone)", "")));
    }

    public static string ChipButtons()
    {
        // This lists, in value order, each chip whose Fishka_ button is active.
        return string.Join(" ", Chips.Where(v => GameObject.Find("Fishka_" + v) != null));
    }

    static string Top(exSpriteFont name, exSpriteFont balance, exSprite flag)
    {
        return name.text + " " + balance.text + " (flag " + flag.index + ")";
    }
}
