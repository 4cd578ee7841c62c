// The start: builds the scene (Scene.cs), runs frames on simulated time and takes the player's commands from stdin.
//
// Usage: play [SAVE_DIR]      (SAVE_DIR replaces src/Assets/StreamingAssets as the folder of playerData.json)
//
// Commands (one a line; world coordinates are game units, the camera sees about x -21..21, y -12..12):
//   click NAME              click a button (or flip a toggle) by object name
//   key K                   press and release a key: a..z, escape, up, down, left, right, "left shift"
//   hold K SECONDS          hold a key down for SECONDS of game time (e.g. hold f 4)
//   drag X1 Y1 X2 Y2 [shift] left button down at a world point, move, release (buy, place, swap, sell, craft)
//   rclick X Y              right click at a world point (select a runic, a tech-tree node, a rune)
//   mdrag X1 Y1 X2 Y2       middle button down at a world point, move, release (pans the camera)
//   wheel N                 turn the mouse wheel by N in one frame (N > 0 zooms in)
//   uidrag NAME X Y         drag a backpack / rune-list item (e.g. equipmentItem) onto a world point
//   hover NAME | hover X Y  pointer over a UI element (tooltips) / over a world point
//   wait SECONDS            run frames for SECONDS of unscaled time
//   show                    print the screen: panels, texts, buttons, toggles, backpack, grids, enemies, nodes, runes
//   seed N                  seed the random numbers
//   quit
// NAME: an object name ("NAME(Clone)" counts too), or A/B/NAME for a NAME below A and B (e.g. kindDisplayer/icon,
//   abilityDisplayer/icon, ownedRunes/runeItem, BG/Switch); if nothing matches, the first name starting with NAME.
// After each command the start prints what changed on the screen and "error: ..." for every exception thrown in game code.
//
// Buttons:  menu: startButton difficultyUp difficultyDown techTreeButton runePageButton shopPanelButton quitButton
//           tech tree: techTreeBack nodeUpgrade   meta shop: shopPanelBack
//           rune page: runePageBack runePutBack runeShatter runeUpgrade
//           battle: pauseButton theShopButton upgradeAttack upgradeAttackSpeed upgradeHealth upgradeArmor
//           Esc menus: resumeButton battleQuitButton (in battle), popUpClose popUpQuit (menu)   end of game: endGameContinue
// Toggles:  kindDisplayer/Toggle (K)  abilitySwitch (A)  BG/Switch (backpack, B)  wsSwitch (workshop, W)
// Grids (world): friendly 5x5 at x -15.75..-1.75, y -7..7; enemy 5x5 at x 1.75..15.75; bench y -16 x -15.75..15.75;
//   shop y 13 x -8.75..8.75; refresh (-19.25,13) upgrade/F ring (-15.75,13) sell (15.75,13);
//   crafting (-28|-24.5|-21, 4.5) result (-28|-24.5|-21, -4.5); grid size 3.5.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Game
{
    static int errorsSeen;
    static GameObject hoveredUI;
    public static bool quit;
    public static string startupLog = "";
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;

    public static void Start(string saveDir = null)
    {
        Engine.Reset();
        errorsSeen = 0;
        hoveredUI = null;
        quit = false;
        // Made absolute before the working directory changes to src below; otherwise a relative
        // SAVE_DIR would be read against src.
        if (saveDir != null) saveDir = Path.GetFullPath(saveDir); // against the folder the command was run from
        string src = FindSrc();
        Directory.SetCurrentDirectory(src);
        string shipped = Path.Combine(src, "Assets", "StreamingAssets");
        if (saveDir != null)
        {   // another StreamingAssets folder: it starts as a copy of the shipped one (the new player's save)
            Directory.CreateDirectory(saveDir);
            // Only top-level files are copied, and only those missing from saveDir, so an existing
            // save there is never overwritten and a second run with the same folder continues it.
            foreach (var f in Directory.GetFiles(shipped))
                if (!File.Exists(Path.Combine(saveDir, Path.GetFileName(f)))) File.Copy(f, Path.Combine(saveDir, Path.GetFileName(f)));
        }
        Application.streamingAssetsPath = saveDir ?? shipped;
        Engine.BeginLoad();
        Scene.Build();
        Engine.EndLoad();
        // The first 0.2 s of frames run before any command is read, so errors from loading and
        // from the first frames are collected into startupLog rather than the first command's
        // reply.
        Engine.Run(0.2f);
        startupLog = NewErrors();
    }

    static string FindSrc()
    {
        foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets", "Datas"))) return Path.Combine(d.FullName, "src");
        throw new DirectoryNotFoundException("no src/Assets/Datas above " + AppContext.BaseDirectory);
    }

    public static string Do(string line)
    {
        var sb = new StringBuilder();
        // A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps between
        // repeated spaces. A blank line returns at once: no frame runs and pending errors wait for
        // the next command.
        var parts = (line ?? "").Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return "";
        // Snapshot of the screen before the command. Only lines absent from it are reported
        // afterwards, so a vanished line is never listed and duplicate lines count once. For
        // example, "timeScale 1" becoming "timeScale 0" prints only "timeScale 0".
        var before = new HashSet<string>(ScreenLines());
        string reply;
        // Bad numbers, missing tokens and the explicit arity checks all end here as "malformed
        // command". Any other exception is not caught.
        try { reply = Run(parts); }
        catch (FormatException) { reply = "malformed command: " + line.Trim(); }
        catch (IndexOutOfRangeException) { reply = "malformed command: " + line.Trim(); }
        catch (OverflowException) { reply = "malformed command: " + line.Trim(); }
        if (reply != null) sb.AppendLine(reply);
        // No diff after show or quit, or when the command was rejected as malformed or unknown.
        if (parts[0] != "show" && parts[0] != "quit" && !reply.StartsWith("malformed") && !reply.StartsWith("unknown"))
        {
            var changed = ScreenLines().Where(l => !before.Contains(l)).ToList();
            foreach (var l in changed.Take(60)) sb.AppendLine("  " + l);
            if (changed.Count > 60) sb.AppendLine("  ... " + (changed.Count - 60) + " more changes (show prints all)");
        }
        sb.Append(NewErrors());
        return sb.ToString();
    }

    public static string NewErrors()
    {
        var sb = new StringBuilder();
        for (; errorsSeen < Engine.errors.Count; errorsSeen++)
        {
            // A reflection call wraps the game's exception in TargetInvocationException;
            // unwrapping reports the one game code threw.
            var e = Engine.errors[errorsSeen];
            while (e.InnerException != null && e is System.Reflection.TargetInvocationException) e = e.InnerException;
            // Picks one stack frame to print. OrderBy is stable, so the first frame outside
            // System., Interop. and UnityEngine. wins. If every frame is a library frame, the top
            // one is used; with no stack trace the location is empty.
            var at = (e.StackTrace ?? "").Split('\n').Select(s => s.Trim()).Where(s => s.StartsWith("at "))
                .OrderBy(s => s.StartsWith("at System.") || s.StartsWith("at Interop.") || s.StartsWith("at UnityEngine.") ? 1 : 0).FirstOrDefault() ?? "";
            sb.AppendLine("error: " + e.GetType().Name + ": " + e.Message + " " + at);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Invariant culture, so "1.5" parses the same on any machine; "1,5" throws FormatException.
    /// </summary>
    static float F(string s) => float.Parse(s, inv);

    static string Run(string[] p)
    {
        // Rejoined so that names containing spaces, such as "left shift", survive the whitespace
        // split.
        string arg = string.Join(" ", p.Skip(1));
        switch (p[0].ToLowerInvariant())
        {
            case "click": return Click(arg);
            case "key":
                if (p.Length < 2) throw new FormatException();
                // A frame runs between press and release, so the key is down for exactly one frame
                // and up in the next.
                Input.Press(Key(arg)); Engine.Frame(); Input.Release(Key(arg)); Engine.Frame();
                return "ok: key " + Key(arg);
            case "hold":
                {
                    if (p.Length < 3) throw new FormatException();
                    // The last token is the duration and everything between is the key, so "hold
                    // left shift 2" gives k = "left shift" and s = 2.
                    float s = F(p[^1]);
                    string k = Key(string.Join(" ", p.Skip(1).Take(p.Length - 2)));
                    Input.Press(k); Engine.Run(s); Input.Release(k); Engine.Frame();
                    return "ok: held " + k + " for " + s + " s";
                }
            case "drag":
                {
                    if (p.Length < 5) throw new FormatException();
                    bool shift = p.Length > 5 && p[5] == "shift";
                    Stroke(0, p, shift ? "left shift" : null);
                    return "ok: dragged " + p[1] + "," + p[2] + " -> " + p[3] + "," + p[4] + (shift ? " with shift" : "");
                }
            case "mdrag":
                if (p.Length < 5) throw new FormatException();
                Stroke(2, p, null);
                return "ok: middle-dragged " + p[1] + "," + p[2] + " -> " + p[3] + "," + p[4];
            case "wheel":
                if (p.Length < 2) throw new FormatException();
                Input.mouseScrollWheel = F(p[1]); Engine.Frame();
                return "ok: wheel " + p[1];
            case "rclick":
                if (p.Length < 3) throw new FormatException();
                // Any hovered UI element is left first, so the world click starts with the pointer
                // off the UI. The pointer is moved and a frame run before the button goes down.
                LeaveUI();
                Input.mousePosition = ToScreen(F(p[1]), F(p[2])); Engine.Frame();
                Input.PressMouse(1); Engine.Frame(); Input.ReleaseMouse(1); Engine.Frame();
                return "ok: right click at " + p[1] + "," + p[2];
            case "uidrag": return UiDrag(p);
            case "hover":
                // Taken as a world point only with exactly two numeric tokens. Anything else,
                // including a single number, is looked up as a UI name.
                if (p.Length == 3 && float.TryParse(p[1], NumberStyles.Float, inv, out var hx) && float.TryParse(p[2], NumberStyles.Float, inv, out var hy))
                {
                    LeaveUI();
                    Input.mousePosition = ToScreen(hx, hy);
                    Engine.Frame(); Engine.Frame();
                    return "ok: pointer at " + p[1] + "," + p[2];
                }
                return HoverUI(arg);
            case "wait":
                if (p.Length < 2) throw new FormatException();
                Engine.Run(F(p[1]));
                return "ok: waited " + p[1] + " s (game time " + Time.time.ToString("0.0", inv) + " s)";
            case "show": return string.Join("\n", ScreenLines(true));
            case "seed":
                // There is no length check: a missing N throws IndexOutOfRangeException and is
                // reported as malformed.
                UnityEngine.Random.InitState(int.Parse(p[1], inv));
                return "ok: seeded " + p[1];
            case "quit": quit = true; return "bye";
            case "help": return "commands: click NAME | key K | hold K SECONDS | drag X1 Y1 X2 Y2 [shift] | rclick X Y | mdrag X1 Y1 X2 Y2 | wheel N | uidrag NAME X Y | hover NAME | hover X Y | wait SECONDS | show | seed N | quit";
            default: return "unknown command: " + p[0] + " (try help)";
        }
    }

    // mouse button down at the world point p[1],p[2], moved to p[3],p[4] over six frames, released; key held meanwhile
    static void Stroke(int button, string[] p, string key)
    {
        // The order matters. The pointer moves to the start and one frame runs; the key goes down
        // before the button, so it is already held when the press is seen. The key stays down
        // through the release frame and is let go only before the last frame.
        LeaveUI();
        Vector3 a = ToScreen(F(p[1]), F(p[2])), b = ToScreen(F(p[3]), F(p[4]));
        Input.mousePosition = a; Engine.Frame();
        if (key != null) Input.Press(key);
        Input.PressMouse(button); Engine.Frame();
        // Six steps at 1/6, 2/6 … 6/6 of the way, so the last one lands exactly on b.
        for (int i = 1; i <= 6; i++) { Input.mousePosition = Vector3.Lerp(a, b, i / 6f); Engine.Frame(); }
        Input.ReleaseMouse(button); Engine.Frame();
        if (key != null) Input.Release(key);
        Engine.Frame();
    }

    static string Key(string k) => k.ToLowerInvariant() switch { "esc" => "escape", "shift" => "left shift", var s => s };

    static Vector3 ToScreen(float x, float y)
    {
        // Only x and y are kept. WorldToScreenPoint puts the distance from the camera in z, which
        // for the camera at z -21.7 and a point at z 0 is 21.7.
        var s = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        return new Vector3(s.x, s.y, 0);
    }

    static string PathOf(GameObject go)
    {
        var s = go.name;
        for (var t = go.transform.parent; t != null; t = t.parent) s = t.name + "/" + s;
        return s;
    }

    // objects named NAME (a clone "NAME(Clone)" counts), or "A/B/NAME": a NAME below an A and a B (in that order);
    // if none, objects whose name starts with NAME; active ones first
    static bool Seg(string seg, string want) => seg == want || seg == want + "(Clone)";
    /// <summary>
    /// The last segment must match: exactly or as a clone, or by prefix in the fallback pass. Each
    /// earlier wanted segment is then searched for further up the path. Gaps are allowed and order
    /// is kept, so "BG/Switch" matches "battleCanvas/backpack/GameObject/BG/Switch".
    /// </summary>
    static bool Matches(GameObject g, string[] want, bool prefix)
    {
        var path = PathOf(g).Split('/');
        if (!(prefix ? path[^1].StartsWith(want[^1]) : Seg(path[^1], want[^1]))) return false;
        int j = path.Length - 2;
        for (int i = want.Length - 2; i >= 0; i--, j--)
        {
            while (j >= 0 && !Seg(path[j], want[i])) j--;
            // j keeps moving up after each match, so a segment named twice needs two distinct
            // ancestors.
            if (j < 0) return false;
        }
        return true;
    }
    static List<GameObject> Named(string name)
    {
        var want = name.Split('/');
        var found = Engine.sceneObjects.Where(g => Matches(g, want, false)).ToList();
        // Prefix matches are used only when no exact match exists at all.
        if (found.Count == 0) found = Engine.sceneObjects.Where(g => Matches(g, want, true)).ToList();
        // Active objects come first; the sort is stable, so scene order decides otherwise.
        return found.OrderBy(g => g.activeInHierarchy ? 0 : 1).ToList();
    }

    static string Click(string name)
    {
        if (name == "") throw new FormatException();
        // Because active matches come first, an active button or toggle is preferred over an
        // inactive one with the same name. "Not on screen" is returned only when every such match
        // is inactive.
        var go = Named(name).FirstOrDefault(g => g.GetComponent<Button>() != null || g.GetComponent<Toggle>() != null);
        if (go == null) return "no button or toggle named " + name;
        if (!go.activeInHierarchy) return name + " is not on screen";
        var b = go.GetComponent<Button>();
        // An object with both a Button and a Toggle is handled as a button.
        if (b != null)
        {
            if (!b.interactable) return name + " is not interactable";
            // onClick is invoked directly rather than through pointer events, so the click is not
            // blocked by whatever lies on top of the button.
            Guard(() => b.onClick.Invoke());
            Engine.Frame();
            return "ok: clicked " + name;
        }
        var t = go.GetComponent<Toggle>();
        // Assigning a different isOn fires the toggle's onValueChanged, so listener exceptions are
        // guarded too.
        Guard(() => t.isOn = !t.isOn);
        Engine.Frame();
        return "ok: " + name + " " + (t.isOn ? "on" : "off");
    }

    // game code called straight from an input event: an exception is logged and the program goes on, as in Unity
    static void Guard(Action a)
    {
        // The exception is kept in Engine.errors so that NewErrors prints it after the command.
        try { a(); } catch (Exception e) { Engine.errors.Add(e); }
    }

    static void Fire(GameObject go, EventTriggerType type)
    {
        // Iterates over copies, so a callback that changes the triggers or components does not
        // break the loop.
        foreach (var et in go.GetComponents<EventTrigger>().ToList())
            foreach (var e in et.triggers.ToList())
                if (e.eventID == type) Guard(() => e.callback.Invoke(new BaseEventData(EventSystem.current)));
    }

    static void LeaveUI()
    {
        if (hoveredUI != null)
        {
            // Handlers implementing IPointerExitHandler are called first, then EventTrigger
            // entries.
            foreach (var h in hoveredUI.GetComponents<Component>().OfType<IPointerExitHandler>()) Guard(() => h.OnPointerExit(new PointerEventData(EventSystem.current)));
            Fire(hoveredUI, EventTriggerType.PointerExit);
            hoveredUI = null;
        }
        // Cleared even when nothing was hovered, so every world pointer command starts off the UI.
        EventSystem.pointerOverUI = false;
    }

    static string HoverUI(string name)
    {
        if (name == "") throw new FormatException();
        // Any active object with the name will do; it need not have a pointer handler.
        var go = Named(name).FirstOrDefault(g => g.activeInHierarchy);
        if (go == null) return "nothing named " + name + " on screen";
        LeaveUI();
        EventSystem.pointerOverUI = true;
        hoveredUI = go;
        foreach (var h in go.GetComponents<Component>().OfType<IPointerEnterHandler>()) Guard(() => h.OnPointerEnter(new PointerEventData(EventSystem.current)));
        Fire(go, EventTriggerType.PointerEnter);
        Engine.Frame();
        return "ok: pointer over " + PathOf(go);
    }

    static string UiDrag(string[] p)
    {
        if (p.Length < 4) throw new FormatException();
        float x = F(p[^2]), y = F(p[^1]);
        // The item name is every token between the command and the two coordinates.
        string name = string.Join(" ", p.Skip(1).Take(p.Length - 3));
        // Only objects with an EventTrigger can be dragged, because every drag event goes through
        // Fire.
        var go = Named(name).FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<EventTrigger>() != null);
        if (go == null) return "no draggable item named " + name + " on screen";
        LeaveUI();
        // the pointer starts on the item (UI, at the right edge of the screen) and ends on the world point
        Vector3 a = new Vector3(UnityEngine.Screen.width - 20, UnityEngine.Screen.height / 2f, 0), b = ToScreen(x, y);
        // Set before the press, so the press and the first step (1/6 of the way) are seen over the
        // UI; from the second step on, the pointer is over the world.
        EventSystem.pointerOverUI = true;
        Input.mousePosition = a; Engine.Frame();
        Input.PressMouse(0); Engine.Frame();
        // BeginDrag fires after the press frame. Each Drag fires with the new position already
        // set, before its frame. EndDrag fires after the button is released, and two frames
        // follow.
        Fire(go, EventTriggerType.BeginDrag);
        for (int i = 1; i <= 6; i++)
        {
            if (i == 2) EventSystem.pointerOverUI = false;
            Input.mousePosition = Vector3.Lerp(a, b, i / 6f);
            Fire(go, EventTriggerType.Drag);
            Engine.Frame();
        }
        Input.ReleaseMouse(0);
        Fire(go, EventTriggerType.EndDrag);
        Engine.Frame(); Engine.Frame();
        return "ok: dragged " + PathOf(go) + " to " + p[^2] + "," + p[^1];
    }

    // ---------- what the screen shows ----------
    static string V(Vector3 v) => "(" + v.x.ToString("0.##", inv) + "," + v.y.ToString("0.##", inv) + ")";
    /// <summary>
    /// Up to two decimals with trailing zeros dropped: 3.14159 gives "3.14" and 2.0 gives "2".
    /// </summary>
    static string N(float f) => f.ToString("0.##", inv);

    /// <summary>
    /// Colours are compared exactly; anything but the four named ones prints as Color.ToString.
    /// </summary>
    static string Colour(Color c) =>
        c == Color.yellow ? "yellow" : c == Color.grey ? "grey" : c == Color.green ? "green" : c == Color.blue ? "blue" : c.ToString();
    // the colour game code set on a grid or runic, while it differs from its usual one
    static string Tint(Color now, Color usual) => now != usual ? " colour " + Colour(now) : "";

    static string Placed(placeableObject po)
    {
        if (po == null) return "empty";
        // a runic's usual colour is the basecolor its Start takes
        return Described(po) + (po is runic && po.basecolor != default(Color) ? Tint(po.iconImage.GetComponent<SpriteRenderer>().color, po.basecolor) : "");
    }

    static string Described(placeableObject po)
    {
        if (po is runic r)
            return "runic " + r.runicID + " " + r.star + "*" + " tier " + r.tier + " lv " + r.level + " hp " + N(r.currentHealth) + "/" + N(r.health)
                + (r.isdead ? " dead" : "") + (r.equipped1 != null ? " equip " + r.equipped1.equipmentID : "") + (r.selected ? " selected" : "");
        if (po is abstractEquipment e) return "equipment " + e.equipmentID + " (" + e.appliedSkillID + ")";
        if (po is rune u) return "rune " + (u.runedata != null ? u.runedata.runeSpoilID : "?");
        return po.name;
    }

    /// <summary>
    /// This is an iterator: nothing is read until it is enumerated. Do consumes it immediately,
    /// both before and after the command.
    /// </summary>
    static IEnumerable<string> ScreenLines(bool all = false)
    {
        var objs = Engine.sceneObjects.Where(g => g.activeInHierarchy).ToList();
        // Time is printed only by show; otherwise every command would report a changed time line.
        if (all) yield return "time " + N(Time.time) + " s";
        yield return "timeScale " + N(Time.timeScale) + (gameManager.inBattle ? " (in battle)" : "");
        if (Camera.main != null) yield return "camera " + V(Camera.main.transform.position) + " fov " + N(Camera.main.fieldOfView);
        foreach (var p in Scene.panels.Where(p => p.activeInHierarchy)) yield return "panel " + p.name;
        foreach (var g in objs)
        {
            // A Text component wins over TextMeshProUGUI, and disabled ones are skipped. Newlines
            // become " / " so that each text is a single line for the diff.
            string t = g.GetComponent<Text>() is Text tx && tx.enabled ? tx.text : g.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI tm && tm.enabled ? tm.text : null;
            if (!string.IsNullOrWhiteSpace(t)) yield return "text " + g.name + ": " + t.Replace("\n", " / ");
        }
        foreach (var g in objs)
        {
            if (g.GetComponent<Button>() is Button b) yield return "button " + g.name + (b.interactable ? "" : " (not interactable)");
            if (g.name == "waveProgressBar" && g.GetComponent<Image>() is Image wp) yield return "bar waveProgressBar: " + N(wp.fillAmount * 100) + "%";
            // Only bars with a Canvas above them are listed; bars built on the runic prefab have
            // none.
            if (g.GetComponent<healthBarManager>() is healthBarManager hb && hb.GetComponentInParent<Canvas>() != null && hb.healthBar != null)
                yield return "bar " + g.name + ": " + N(hb.healthBar.fillAmount * 100) + "%";
            // This is the Image Scene puts at upgradeGrid/Canvas/Image, recognised only on a clone
            // of that grid. It is listed only while it is active.
            if (g.name == "Image" && g.transform.parent?.parent?.name == "upgradeGrid(Clone)" && g.GetComponent<Image>() is Image ring)
                yield return "F long-hold ring: " + N(ring.fillAmount * 100) + "%";
            // The last two path segments, such as "BG/Switch"; a toggle at the root gives just its
            // own name.
            if (g.GetComponent<Toggle>() is Toggle tg) yield return "toggle " + PathOf(g).Split('/').Reverse().Take(2).Reverse().Aggregate((x, y) => x + "/" + y) + (tg.isOn ? " on" : " off");
            if (g.GetComponent<equipmentItem>() is equipmentItem ei && ei.GetComponentInParent<KnapsackPanel>() != null) yield return "backpack equipment " + ei.itemInfo.id;
            if (g.GetComponent<runicItem>() is runicItem ri && ri.GetComponentInParent<KnapsackPanel>() != null) yield return "backpack runic " + ri.itemInfo.runicID;
        }
        var gm = GameObject.Find("gameManager")?.GetComponent<gameManager>();
        if (gm != null)
        {
            foreach (var line in Grids("friendly", gm.friendlyGrids).Concat(Grids("bench", gm.specGrids)).Concat(Grids("shop", gm.shopGrids))) yield return line;
            // specialGrids can contain null entries; they are skipped.
            foreach (var s in gm.specialGrids.Where(s => s != null))
                yield return "special " + s.name.Replace("(Clone)", "") + " " + V(s.transform.position) + ": " + Placed(s.placedObject) + GridTint(s);
        }
        foreach (var po in objs.Select(g => g.GetComponent<placeableObject>()).Where(po => po != null))
        {
            // Being dragged takes precedence over every other state. A placeable is "loose" only
            // when it is not on a grid, not in the shop or library, not in a rune slot and not
            // equipped.
            if (po.isdragging || po.forceDragging) yield return "dragging " + Placed(po) + " at " + V(po.transform.position);
            else if (po.placedgrid != null || po.inShopOrLibrary) continue;
            else if (po is rune ru && ru.placedRuneSlot != null) continue;
            else if (po is abstractEquipment eq && eq.equippedToRunic) continue;
            else yield return "loose " + Placed(po) + " at " + V(po.transform.position);
        }
        foreach (var e in objs.Select(g => g.GetComponent<Enemy>()).Where(e => e != null))
            yield return "enemy " + e.name.Replace("(Clone)", "") + " " + V(e.transform.position) + " hp " + N(e.currentHealth) + "/" + N(e.health)
                + (e.currentShield > 0 ? " shield " + N(e.currentShield) : "") + (e.attacking ? " attacking" : "") + (e.giveSpoils ? " spoils" : "");
        foreach (var pu in objs.Select(g => g.GetComponent<puppet>()).Where(x => x != null))
            yield return "puppet " + V(pu.transform.position) + " hp " + N(pu.currentHealth) + "/" + N(pu.health);
        var front = GameObject.Find("battleFront")?.GetComponent<battleFront>();
        if (front != null && gameManager.inBattle) yield return "battleFront durability " + N(front.durability) + "/" + N(front.maxDurability);
        foreach (var n in objs.Select(g => g.GetComponent<abstractNode>()).Where(n => n != null))
            yield return "node " + n.name + " " + V(n.transform.position) + " L" + n.level + "/" + n.maxLevel + " soul " + N(n.soulPrice)
                + (n.minesPrice.Any(m => m != 0) ? " mines " + string.Join("/", n.minesPrice.Select(N)) : "")
                + (n.isHidden ? " hidden" : "") + (n.unlocked() ? "" : " locked") + (n.selected ? " selected" : "");
        foreach (var s in objs.Select(g => g.GetComponent<runeSlot>()).Where(s => s != null))
            yield return "runeSlot " + s.slotNumber + " " + V(s.transform.position) + ": " + (s.placedRune != null ? Placed(s.placedRune) : "empty");
    }

    static string GridTint(baseGrid g) => Tint(g.GetComponent<MeshRenderer>().material.color, g.baseColor);

    static IEnumerable<string> Grids(string kind, baseGrid[,] grids)
    {
        if (grids == null) yield break;
        // Cast flattens the 2D array and skips empty cells.
        var live = grids.Cast<baseGrid>().Where(g => g != null).ToList();
        if (live.Count == 0) yield break;
        // Shop grids get no summary line, only one line each below.
        if (kind != "shop")
            yield return kind + " grids: " + live.Count + ", x " + N(live.Min(g => g.transform.position.x)) + ".." + N(live.Max(g => g.transform.position.x))
                + ", y " + N(live.Min(g => g.transform.position.y)) + ".." + N(live.Max(g => g.transform.position.y))
                + ", " + live.Count(g => g.placedObject != null) + " occupied";
        // Shop grids are always listed. Other grids are listed only when occupied, mined or
        // tinted, so empty plain grids add no lines. A mineType below 0 means no mine; 0 prints as
        // "mine1".
        foreach (var g in live)
        {
            string tint = GridTint(g);
            if (g is shopGrid sg)
                yield return "shop " + V(g.transform.position) + ": " + (sg.inSlotItem != null ? "runic " + sg.inSlotItem.runicID + " tier " + sg.inSlotItem.tier : "empty")
                    + (sg.priceText != null ? " price " + sg.priceText.text : "") + tint;
            else if (g.placedObject != null || g.mineType >= 0 || tint != "")
                yield return kind + " " + V(g.transform.position) + ": " + Placed(g.placedObject) + (g.mineType >= 0 ? " mine" + (g.mineType + 1) : "") + tint;
        }
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        Game.Start(args.Length > 0 ? args[0] : null);
        Console.Write(Game.startupLog);
        Console.WriteLine("ready (type help for the commands)");
        bool echo = Console.IsInputRedirected;
        string line;
        // Ends on the game's quit request, the quit command, or end of input.
        while (!Application.quitRequested && !Game.quit && (line = Console.ReadLine()) != null)
        {
            // Piped commands are echoed with "> " so that a transcript shows each command above
            // its output. Blank lines are not echoed.
            if (echo && line.Trim() != "") Console.WriteLine("> " + line.Trim());
            Console.Write(Game.Do(line));
        }
        if (Application.quitRequested) Console.WriteLine("the game quit");
        return 0;
    }
}
