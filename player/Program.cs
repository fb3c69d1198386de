// The console host: plays the Unity player's part. It loads scene Intro, runs frames and reads typed commands
// from standard input that do what a finger does on the phone (see README for the list). Options:
//   --prefs <folder>    where PlayerPrefs and the cloud store keep their files
//   --coupons <file>    the coupon list the IGAWorks stand-in checks codes against
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    const float SettleSeconds = 0.5f;

    static int Main(string[] args)
    {
        string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "match3-player");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs") prefs = args[i + 1];
            else if (args[i] == "--coupons") IgaworksUnityAOS.IgaworksUnityPluginAOS.CouponFile = args[i + 1];
            else { Console.Error.WriteLine("usage: player [--prefs <folder>] [--coupons <file>]"); return 2; }
        }
        Engine.PrefsFolder = prefs;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        Engine.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene("Intro");
        Engine.Run(1f);

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try
            {
                if (Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries))) Engine.Run(SettleSeconds);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + e.Message);
            }
        }
        Application.Quit();
        return 0;
    }

    /// <summary>Runs one command; true when the game should then run a moment to answer it.</summary>
    static bool Command(string[] words)
    {
        switch (words[0])
        {
            case "tap":
                GameObject go = FindObject(words[1]);
                go.SendMessage(words.Length > 2 ? words[2] : "OnClick", SendMessageOptions.DontRequireReceiver);
                return true;
            case "call":
                Call(words[1], words[2], words[3..]);
                return true;
            case "open":
                Open(words[1]);
                return true;
            case "drag":
                Drag(int.Parse(words[1]), int.Parse(words[2]), words[3]);
                return true;
            case "key":
                Engine.PressKey(Enum.Parse<KeyCode>(words[1], true));
                return true;
            case "wait":
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return false;
            case "show":
                Show();
                return false;
            case "quit":
                Application.Quit();
                return false;
            case "type":
                TypeText(words[1], string.Join(" ", words[2..]));
                return true;
            default:
                throw new ArgumentException("unknown command " + words[0] + " (tap, call, open, drag, key, wait, show, quit)");
        }
    }

    /// <summary>An active object by "a/b" path or by name.</summary>
    static GameObject FindObject(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go != null) return go;
        foreach (GameObject g in Engine.ActiveObjects())
            if (g.name == name) return g;
        throw new ArgumentException("no active object " + name);
    }

    /// <summary>A keyboard: focusing an NGUI input selects all its text, so the typed text replaces it.</summary>
    static void TypeText(string name, string text)
    {
        foreach (UIInput input in FindObject(name).GetComponentsInChildren<UIInput>())
            if (input.isActiveAndEnabled)
            {
                input.value = text;
                return;
            }
        throw new ArgumentException("no active UIInput in " + name);
    }

    /// <summary>A popup's button: the named method on the active component of that type.</summary>
    static void Call(string typeName, string method, string[] args)
    {
        foreach (GameObject go in Engine.ActiveObjects())
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb.GetType().Name != typeName || !mb.isActiveAndEnabled) continue;
                MethodInfo m = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? throw new ArgumentException(typeName + " has no method " + method);
                ParameterInfo[] ps = m.GetParameters();
                object[] values = new object[ps.Length];
                for (int i = 0; i < ps.Length; ++i) values[i] = Parse(ps[i].ParameterType, args[i]);
                m.Invoke(mb, values);
                return;
            }
        throw new ArgumentException("no active " + typeName);
    }

    static object Parse(Type type, string text)
    {
        if (type == typeof(GameObject)) return FindObject(text);
        if (type.IsEnum) return Enum.Parse(type, text, true);
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>A HUD button: shows the popup of that accessor of the scene's UI manager.</summary>
    static void Open(string accessor)
    {
        object ui = SceneManager.GetActiveScene().name == "Level" ? PUIManager.Inst : PWorldMapUIManager.Inst;
        PropertyInfo p = ui.GetType().GetProperty(accessor) ?? throw new ArgumentException("no popup " + accessor);
        ((Component)p.GetValue(ui)).gameObject.SetActive(true);
    }

    /// <summary>Presses the block at a board slot and drags it one way.</summary>
    static void Drag(int x, int y, string direction)
    {
        Vector2 drag;
        switch (direction)
        {
            case "up": drag = new Vector2(0f, 1f); break;
            case "down": drag = new Vector2(0f, -1f); break;
            case "left": drag = new Vector2(-1f, 0f); break;
            case "right": drag = new Vector2(1f, 0f); break;
            default: throw new ArgumentException("direction is up, down, left or right");
        }
        PBlockSlot slot = PBlockManager.Inst.FindSlot(x, y) ?? throw new ArgumentException("no slot " + x + " " + y);
        GameObject item = slot.item != null ? slot.item.gameObject : throw new ArgumentException("no piece at " + x + " " + y);
        item.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        item.SendMessage("OnDrag", drag * PConfig.BLOCK_WIDTH, SendMessageOptions.DontRequireReceiver);
        item.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>The active scene, the player's counters (as the HUD shows them), the active objects
    /// and their label texts.</summary>
    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        if (PUserManager.IsValid())
        {
            PUserManager user = PUserManager.Inst;
            Console.WriteLine(string.Format("hearts {0}, clovers {1}, berries {2}, chestnuts {3}", user.Heart, user.Clover, user.Berry, user.Chestnut));
        }
        if (SceneManager.GetActiveScene().name == "Level" && PBlockManager.IsValid() && PBlockManager.Inst.slots != null)
            ShowBoard();
        foreach (GameObject go in Engine.ActiveObjects())
        {
            if (go.GetComponents<PBlockSlot>().Length + go.GetComponents<PBlockItem>().Length > 0) continue;
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            List<string> texts = new List<string>();
            foreach (UILabel label in go.GetComponents<UILabel>())
                if (!string.IsNullOrEmpty(label.text)) texts.Add("\"" + label.text + "\"");
            Console.WriteLine("  " + path + (texts.Count > 0 ? "  " + string.Join(" ", texts) : string.Empty));
        }
    }

    /// <summary>The board, a row a line from the top, a code a slot as the level files write them: a pet's
    /// colour; H/V/B a rocket or bomb and U a unicorn, A an arrow pet and D an infected pet, each with its
    /// colour; C carrot, I vaccine, S seed, O seed bottle, Q virus bottle, M&gt; or M&lt; a moving object and
    /// its way, Z a zombie with its hits left, T a bomb with its colour and turns left; "x" no slot, "."
    /// an empty slot. Then the moves left and the score.</summary>
    static void ShowBoard()
    {
        PBlockManager board = PBlockManager.Inst;
        Console.WriteLine(string.Format("board {0}x{1}, state {2}, moves {3}, score {4}", board.map.width, board.map.height, PPlayManager.Inst.state, PPlayManager.Inst.moveLimit, PPlayManager.Inst.score));
        List<string> columns = new List<string>();
        for (int x = 0; x < board.map.width; ++x) columns.Add(x.ToString().PadRight(4));
        Console.WriteLine("     " + string.Join("", columns));
        for (int y = 0; y < board.map.height; ++y)
        {
            string row = string.Empty;
            for (int x = 0; x < board.map.width; ++x)
            {
                PBlockSlot slot = board.FindSlot(x, y);
                row += (slot == null ? "x" : slot.item == null ? "." : Code(slot.item)).PadRight(3) + " ";
            }
            Console.WriteLine(string.Format("  {0}  {1}", y, row.TrimEnd()));
        }
    }

    static string Code(PBlockItem item)
    {
        switch (item.mapType)
        {
            case PMapData.E_TYPE.PET: return item.value.ToString();
            case PMapData.E_TYPE.CARROT: return "C";
            case PMapData.E_TYPE.VACCINE: return "I";
            case PMapData.E_TYPE.SEED: return "S";
            case PMapData.E_TYPE.SEED_BOTTLE: return "O";
            case PMapData.E_TYPE.VIRUS_BOTTLE: return "Q";
            case PMapData.E_TYPE.MOVING: return item.count > 0 ? "M>" : "M<";
            case PMapData.E_TYPE.ZOMBIE: return "Z" + item.count;
            case PMapData.E_TYPE.BOMB: return "T" + item.value + ":" + item.count;
            case PMapData.E_TYPE.ARROW: return "A" + item.value;
            case PMapData.E_TYPE.VIRUS: return "D" + item.value;
            default: return item.special.ToString()[0] + item.value.ToString();
        }
    }
}
