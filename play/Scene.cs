// The scene and the prefabs the Unity editor would hold: objects, components, inspector values and references.
// No game rule lives here. Build() must run between Engine.BeginLoad() and Engine.EndLoad().
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds, in one call to Build, everything the scene holds. Leaf prefabs come first, then the
/// objects that point at them, and last the manager fields that tie them together. Each helper
/// below makes a named GameObject, parents it, sets its local position and attaches components.
/// </summary>
public static class Scene
{
    public const float GridSize = 3.5f; // baseGrid.gridWidght/girdHeight: the spacing gridMeshCreate's hard-coded positions use
    /// <summary>
    /// Stays null until Build assigns it near its end. Only the list's membership decides what
    /// counts as a panel.
    /// </summary>
    public static List<GameObject> panels; // what the game shows and hides with SetActive; the start prints the shown ones

    // ---------- small builders ----------
    static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var go = new GameObject(name);
        // With worldPositionStays false the child takes on the parent's transform, so the x, y, z
        // given become offsets from the parent rather than world coordinates.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        // Deactivation comes after parenting and positioning, so an object built with active false
        // never appears active in the hierarchy.
        if (!active) go.SetActive(false);
        return go;
    }
    /// <summary>
    /// The component is returned rather than the object, so callers reach the new child through
    /// .gameObject, as Build does often.
    /// </summary>
    static T Add<T>(string name, GameObject parent, float x = 0, float y = 0, float z = 0) where T : Component =>
        Go(name, parent, x, y, z).AddComponent<T>();
    static TextMeshProUGUI Tmp(string name, GameObject parent) => Add<TextMeshProUGUI>(name, parent);
    static Text Txt(string name, GameObject parent) => Add<Text>(name, parent);
    /// <summary>
    /// The Image makes the button a visible UI element. A null onClick leaves the button with no
    /// listener, and Program's click command then invokes an empty event.
    /// </summary>
    static Button Btn(string name, GameObject parent, UnityAction onClick)
    {
        var b = Add<Button>(name, parent);
        b.gameObject.AddComponent<Image>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }
    static Toggle Tog(string name, GameObject parent)
    {
        var t = Add<Toggle>(name, parent);
        // Starts off explicitly, so Program's first click on any toggle flips it to on.
        t.isOn = false;
        return t;
    }
    static GameObject Panel(string name, GameObject parent, bool active = true)
    {
        var p = Go(name, parent, active: active);
        p.AddComponent<Image>();
        return p;
    }
    /// <summary>
    /// A root object with a Canvas. Program only prints a healthBarManager's bar when a Canvas sits
    /// above it, so bars placed under these canvases show up and bars on world objects do not.
    /// </summary>
    static GameObject MakeCanvas(string name)
    {
        var c = Go(name);
        c.AddComponent<Canvas>();
        return c;
    }
    static SpriteRenderer Sprite(string name, GameObject parent, float x = 0, float y = 0, float z = 0) =>
        Add<SpriteRenderer>(name, parent, x, y, z);
    // flat in z unless a depth is given: the mouse picks the box the pointer's ray enters first
    static BoxCollider Box(GameObject go, float w, float h, bool trigger = false, float depth = 0)
    {
        var b = go.AddComponent<BoxCollider>();
        // The depth defaults to 0, a box with no thickness in z. The center stays at the origin
        // unless a caller moves it, as the equipment and runic builders do.
        b.size = new Vector3(w, h, depth);
        b.isTrigger = trigger;
        return b;
    }
    static GameObject Prefab(GameObject go, string resourcePath = null)
    {
        var p = Engine.MakePrefab(go);
        // With a path, game code that loads by that name through Resources finds this prefab.
        // Without one, the prefab is reachable only through the fields the caller wires.
        if (resourcePath != null) Resources.Register(resourcePath, p);
        return p;
    }
    // Scroll View/Viewport/Content under parent (the item's parent.parent.parent is the scroll view in the DragGameCommand constructor)
    static GameObject ScrollView(GameObject parent)
    {
        var sv = Add<ScrollRect>("Scroll View", parent).gameObject;
        // Returns Content, the object items go under, not the scroll view itself.
        return Go("Content", Go("Viewport", sv));
    }

    // ---------- prefabs ----------
    static GameObject powerIcon, healthBar, damageText, icon;

    /// <summary>
    /// Copies powerIcon into the new bar, so Build must make powerIcon before the first Bar call.
    /// It does, just before the healthBar prefab.
    /// </summary>
    static healthBarManager Bar(string name, GameObject parent, float x = 0, float y = 0)
    {
        var hb = Add<healthBarManager>(name, parent, x, y);
        hb.healthBarBG = Add<Image>("background", hb.gameObject);
        hb.healthBarBG.color = Color.grey;
        hb.healthBar = Add<Image>("fill", hb.gameObject);
        // Program reads this fill image's fillAmount for the percentage it prints as "bar NAME".
        hb.healthBar.color = Color.green;
        hb.powersIndicator = Go("powers", hb.gameObject);
        hb.powersIndicateImage = powerIcon;
        return hb;
    }

    static textDisplay TextDisplay(string name, GameObject parent)
    {
        var d = Add<textDisplay>(name, parent);
        d.title = Tmp("title", d.gameObject);
        d.description = Tmp("description", d.gameObject);
        // Holder gets no stored reference here; only its name and place under the display identify
        // it.
        Go("Holder", d.gameObject);
        return d;
    }

    static runicDisplayManager RunicDisplay(string name, GameObject parent, bool active = true)
    {
        var d = Add<runicDisplayManager>(name, parent);
        var g = d.gameObject;
        // The display is hidden before its children are added. They are still created, and stay
        // inactive in the hierarchy until the display is shown.
        if (!active) g.SetActive(false);
        d.frame = Add<Image>("runicFrame", g);
        d.icon = Add<Image>("runicIcon", g);
        d.runicName = Tmp("runicName", g);
        d.level = Tmp("runicLevel", g);
        d.xp = Tmp("runicXP", g);
        d.attack = Tmp("runicAttack", g);
        d.health = Tmp("runicHealth", g);
        d.armor = Tmp("runicArmor", g);
        d.attackSpeed = Tmp("runicAttackSpeed", g);
        d.range = Tmp("runicRange", g);
        d.mana = Tmp("runicMana", g);
        d.speed = Tmp("runicHaste", g);
        d.criticalChance = Tmp("runicCritChance", g);
        d.healthBar = Bar("runicHealthBar", g);
        d.Manabar = Bar("runicManaBar", g);
        d.xpBar = Bar("runicXPBar", g);
        d.skillIconHolder = Add<iconHolder>("skillIcon", g);
        d.equipmentIconHolder = Add<iconHolder>("equipmentIcon", g);
        // Exactly three kind icon slots, named kindIcon1..3.
        d.kindsIconHolder = new[] { Add<iconHolder>("kindIcon1", g), Add<iconHolder>("kindIcon2", g), Add<iconHolder>("kindIcon3", g) };
        return d;
    }

    static GameObject Item<T>(string name) where T : backpackItem
    {
        var go = Go(name);
        go.AddComponent<Image>();
        // The item component's holder points at its own iconHolder child, and the whole item
        // becomes a prefab with no resource path.
        go.AddComponent<T>().holder = Add<iconHolder>("iconHolder", go);
        return Prefab(go);
    }

    static T Bullet<T>(string name, float size = 0.5f) where T : abstractBullet
    {
        var go = Go(name);
        // A trigger box: bullets register overlaps without blocking anything. The component is
        // added last and returned, so callers can set trail and hitbox fields on it.
        Box(go, size, size, true);
        Sprite("sprite", go);
        return go.AddComponent<T>();
    }
    static TrailRenderer Trail(GameObject go) => Add<TrailRenderer>("trail", go);

    static GameObject MakeEnemy(string name, Color color, float atk = 1, float hp = 1, float speed = 1, float cash = 1, int soul = 1,
        int shield = 0, float scale = 1, float range = 0, bool boss = false, GameObject enemyBullet = null, GameObject animated = null)
    {
        // The parameters all default to 1 and to no shield, no range and no boss, so an enemy
        // given only a name and colour, such as Grunt, has every multiplier at 1.
        var go = Go(name);
        go.tag = "Enemy";
        // Scale 2 makes the 1x1 box and sprite cover 2x2 world units.
        go.transform.localScale = new Vector3(2, 2, 1);
        Box(go, 1, 1, true);
        var e = go.AddComponent<Enemy>();
        var d = ScriptableObject.CreateInstance<enemyData>();
        d.name = name;
        // attackMult takes an int, so atk is truncated: Overlord's 5 stays 5, and a fractional
        // value would lose its fraction.
        d.attackMult = (int)atk; d.healthMult = hp; d.speedMult = speed; d.givenCashMult = cash; d.soulDrop = soul;
        d.shieldMult = shield; d.scaleMult = scale; d.range = range; d.isBoss = boss; d.EnemyColor = color;
        e.enemydata = d;
        // The camera sits at z -21.7, so a negative z puts the image slightly nearer the camera
        // than the enemy's own position.
        e.enemyImage = Sprite("image", go, z: -0.01f);
        // The halo starts hidden, with its own renderer and trigger box.
        var halo = Go("halo", go, active: false);
        halo.AddComponent<MeshRenderer>();
        Box(halo, 1, 1, true);
        e.halo = halo;
        e.damageText = damageText;
        e.animatedimage = animated;
        e.healthBar = healthBar;
        e.enemyBullet = enemyBullet;
        if (range > 0)
        {   // the ranged attack reach: a trigger child reaching `range` units ahead (to the left)
            var r = Add<rangedAttackManager>("rangedAttackManager", go).gameObject;
            // Archer's range of 7 gives a box 3.5 wide centred at local x -1.75. Under the enemy's
            // scale of 2 that becomes 7 world units, running from the enemy's centre to 7 units
            // left of it.
            var b = Box(r, range / 2f, 1, true);
            b.center = new Vector3(-range / 4f, 0, 0);
        }
        return Prefab(go);
    }

    /// <summary>
    /// Every grid kind has a GridSize-square solid box and a MeshRenderer. Only the plain "grid"
    /// prefab passes valid true.
    /// </summary>
    static GameObject Grid<T>(string name, bool valid = false, bool canPlace = true) where T : baseGrid
    {
        var go = Go(name);
        go.AddComponent<MeshRenderer>();
        Box(go, GridSize, GridSize);
        var g = go.AddComponent<T>();
        g.gridWidght = GridSize;
        g.girdHeight = GridSize;
        g.isValidGrid = valid;
        g.canPlace = canPlace;
        return go;
    }

    // ---------- the scene ----------
    public static void Build()
    {
        // --- leaf prefabs
        var pi = Go("powerIcon");
        pi.AddComponent<Image>();
        Tmp("stacks", pi);
        // powerIcon must exist before the Bar call on the next line, which copies it.
        powerIcon = Prefab(pi);
        // A null parent makes the bar a root object, and that root becomes the shared healthBar
        // prefab enemies and the puppet point at.
        healthBar = Prefab(Bar("healthBar", null).gameObject);

        var dt = Go("damageText");
        dt.AddComponent<animatedText>().text = Tmp("floatingText", dt);
        damageText = Prefab(dt);
        var ai = Go("animatedImage");
        ai.AddComponent<animatedImage>().image = Sprite("image", ai);
        var animated = Prefab(ai);

        var ic = Go("icon");
        var im = ic.AddComponent<iconManager>();
        im.icon = Add<Image>("image", ic);
        im.title = Tmp("title", ic);
        im.subtext = Tmp("subtext", ic);
        im.description = Tmp("description", ic);
        // Registered under UIResources/icon; the two display prefabs after it likewise get
        // UIResources/displays paths.
        icon = Prefab(ic, "UIResources/icon");
        Prefab(TextDisplay("TextDisplay", null).gameObject, "UIResources/displays/TextDisplay");
        Prefab(RunicDisplay("RunicsDisplay", null).gameObject, "UIResources/displays/RunicsDisplay");

        var runicItem = Item<runicItem>("runicItem");
        var equipmentItem = Item<equipmentItem>("equipmentItem");
        var spoilItem = Item<spoilItem>("spoilItem");
        var runeItem = Item<runeItem>("runeItem");
        // A bare iconHolder prefab, separate from the holders built inside each backpack item;
        // uiManager gets it as ui.iconHolder.
        var iconHolderPrefab = Prefab(Go("iconHolder").AddComponent<iconHolder>().gameObject);
        var generalText = Prefab(Go("generalText").AddComponent<TextMeshProUGUI>().gameObject);
        var ei = Go("enemyInfo");
        var info = ei.AddComponent<enemyInfo>();
        info.enemyImage = Add<Image>("enemyImage", ei);
        info.nameText = Tmp("enemyName", ei);
        info.attackText = Tmp("enemyAttack", ei);
        info.healthText = Tmp("enemyHealth", ei);
        info.speedText = Tmp("enemySpeed", ei);
        info.descriptionText = Tmp("enemyDescription", ei);
        var enemyInfoPrefab = Prefab(ei);

        // --- bullets and hit boxes
        var effect = Go("bulletEffect");
        Sprite("sprite", effect);
        var bulletEffectImage = Prefab(effect);
        // Size 1, so the hitbox's trigger box is twice the 0.5 of a plain bullet.
        var dh = Bullet<damageHitBox>("damageHitbox", 1);
        dh.trail = Trail(dh.gameObject);
        dh.bounceRange = Go("bounceRange", dh.gameObject);
        dh.bulletEffectImage = bulletEffectImage;
        var damageHitbox = Prefab(dh.gameObject);
        // Assigned on dh after Prefab returns, because the damageHitbox prefab it names only
        // exists from that point.
        dh.explodeHitbox = damageHitbox;
        var hh = Bullet<healingHitBox>("healingHitBox", 1);
        hh.trail = Trail(hh.gameObject);
        var healingHitBox = Prefab(hh.gameObject);
        var bu = Bullet<bullet>("bullet");
        bu.trail = Trail(bu.gameObject);
        bu.bounceRange = Go("bounceRange", bu.gameObject);
        // bullet and targetlessBullet share the one damageHitbox prefab as their explode hitbox.
        bu.explodeHitbox = damageHitbox;
        bu.bulletEffectImage = bulletEffectImage;
        var bulletPrefab = Prefab(bu.gameObject);
        var hb = Bullet<healBullet>("healBullet");
        hb.trail = Trail(hb.gameObject);
        // The heal bullet points at the healingHitBox prefab, the only other user of that prefab.
        hb.healingHitBox = healingHitBox;
        var healBulletPrefab = Prefab(hb.gameObject);
        var tb = Bullet<targetlessBullet>("targetlessBullet");
        tb.explodeHitbox = damageHitbox;
        var targetlessPrefab = Prefab(tb.gameObject);
        // Only Archer gets this prefab; MakeEnemy leaves enemyBullet null for the others.
        var enemyBulletPrefab = Prefab(Bullet<enemyBullet>("enemyBullet").gameObject);

        // --- puppet, enemies
        var pu = Go("Puppet");
        // Tagged like runics, and its box is solid rather than a trigger, unlike enemies.
        pu.tag = "FriendlyCreature";
        pu.transform.localScale = new Vector3(2, 2, 1);
        Box(pu, 1, 1);
        var pup = pu.AddComponent<puppet>();
        pup.puppetSprite = Sprite("sprite", pu);
        pup.healthBar = healthBar;
        // Registered as otherPrefabs/Puppet and also handed to every SummonSkeleton skill prefab
        // below.
        var puppetPrefab = Prefab(pu, "otherPrefabs/Puppet");

        var grunt = MakeEnemy("Grunt", Color.green, animated: animated);
        // Relative to Grunt's 1s, Runner has 0.6 health and twice the speed.
        var runner = MakeEnemy("Runner", Color.yellow, hp: 0.6f, speed: 2f, animated: animated);
        var brute = MakeEnemy("Brute", Color.red, atk: 2, hp: 2f, speed: 0.6f, cash: 2, soul: 2, shield: 1, scale: 1.3f, animated: animated);
        var archer = MakeEnemy("Archer", Color.cyan, hp: 0.8f, range: 7, enemyBullet: enemyBulletPrefab, animated: animated);
        // The boss stays out of wm.enemy and goes to wm.bossEnemy at the end of Build.
        var boss = MakeEnemy("Overlord", Color.magenta, atk: 5, hp: 20, speed: 0.5f, cash: 10, soul: 10, scale: 2, boss: true, animated: animated);

        // --- equipment, rune
        var eq = Go("equipment");
        eq.transform.localScale = new Vector3(2, 2, 1);
        // The box spans local z -1..0, so it stands out toward the camera in front of whatever
        // lies at z 0 behind it.
        Box(eq, 1, 1, depth: 1).center = new Vector3(0, 0, -0.5f);
        var ae = eq.AddComponent<abstractEquipment>();
        ae.iconImage = Sprite("iconImage", eq).gameObject;
        ae.objectImage = ae.iconImage;
        ae.equipmentSprite = Sprite("equipmentSprite", eq, z: -0.01f);
        ae.hoveredFrame = TextDisplay("hoverFrame", MakeCanvas("Canvas"));
        // The frame was built under its own Canvas. Here that Canvas moves under the equipment, so
        // the hover frame sits inside a canvas within the equipment prefab.
        ae.hoveredFrame.transform.parent.SetParent(eq.transform, false);
        var equipmentPrefab = Prefab(eq);

        var ru = Go("rune");
        ru.transform.localScale = new Vector3(2, 2, 1);
        Box(ru, 1, 1);
        var rn = ru.AddComponent<rune>();
        rn.iconImage = Sprite("iconImage", ru).gameObject;
        rn.objectImage = rn.iconImage;
        // The halo sits at z 0.01, just behind the icon, and starts hidden.
        rn.runeHalo = Sprite("runeHalo", ru, z: 0.01f).gameObject;
        rn.runeHalo.SetActive(false);
        var runePrefab = Prefab(ru);

        // --- skills: one prefab per concrete skill class, named after the class
        foreach (var t in typeof(skill).Assembly.GetTypes()
                     .Where(t => t.IsSubclassOf(typeof(skill)) && !t.IsAbstract).OrderBy(t => t.Name))
        {
            // Types are sorted by name, so the skill prefabs are always made in the same order.
            // Each is registered as skillsPrefab/ plus the class name.
            var sk = (skill)Go(t.Name).AddComponent(t);
            // Only SummonSkeleton gets the puppet prefab.
            if (sk is SummonSkeleton ss) ss.puppet = puppetPrefab;
            Prefab(sk.gameObject, "skillsPrefab/" + t.Name);
        }

        // --- the battle HUD's backpack and workshop come first: their Start (KnapsackPanel.CreateKnapsack binds the items
        // already in the backpack, inGameWorkShop reads upgrades.xlsx) must run in the first frame, before uiManager.Start
        // hides the battle canvas; otherwise CreateKnapsack runs at game start and binds the starting equipment item twice.
        var battle = MakeCanvas("battleCanvas");
        // Created before the managers so that its Start runs in the first frame.
        var bp = Add<KnapsackPanel>("backpack", battle);
        var ws = Panel("ingameworkshop", battle);
        var wsc = ws.AddComponent<inGameWorkShop>();

        // --- scene managers (created before the runic template, which points at them)
        var gmGo = Go("gameManager");
        // gameManager, uiManager and waveManager share this one object. Program finds it with
        // GameObject.Find("gameManager").
        var gm = gmGo.AddComponent<gameManager>();
        var ui = gmGo.AddComponent<uiManager>();
        var wm = gmGo.AddComponent<waveManager>();
        var playerGo = Go("implicitPlayer");
        var player = playerGo.AddComponent<playerManager>();
        var atlas = Go("atlasManager").AddComponent<runicsAtlas>();
        var camGo = Go("Main Camera", z: -21.7f);
        camGo.tag = "MainCamera";
        // With the camera 21.7 units from z 0 and a 60-degree field of view, the visible
        // half-height is 21.7 × tan 30° ≈ 12.5, matching the y range Program's usage text gives.
        var cam = camGo.AddComponent<Camera>();
        cam.fieldOfView = 60;
        camGo.AddComponent<cameraManager>();
        // Program's input helpers build their event data with EventSystem.current, which needs
        // this object.
        Go("EventSystem").AddComponent<EventSystem>();
        Go("IEnumeratorManager").AddComponent<IEnumeratorManager>();
        Go("coroutineHandler").AddComponent<coroutineHandler>();
        var bg = Go("backGround", z: 1);
        // At z 1 the background lies behind all the z 0 play objects, and scale 80x50 covers the
        // roughly ±12.5 visible height with a wide margin.
        bg.transform.localScale = new Vector3(80, 50, 1);
        bg.AddComponent<SpriteRenderer>();
        var frontGo = Go("battleFront", x: 0.25f, z: -0.05f); // the border between friendly (x < 0) and enemy (x > 0) grids
        frontGo.tag = "Front";
        // The box is 17.3 tall, against the 17.5 that five grid rows of 3.5 span.
        Box(frontGo, 0.5f, 17.3f, true);
        var front = frontGo.AddComponent<battleFront>();

        // --- the runic prefab (also the template gameManager.runic clones before its Start: scene refs pre-wired)
        var rg = Go("runic");
        rg.tag = "FriendlyCreature";
        // Scale 3.2 makes the 1x1 box 3.2 world units, less than the 3.5 grid spacing, so the
        // boxes of runics on neighbouring grids don't overlap.
        rg.transform.localScale = new Vector3(3.2f, 3.2f, 0.1f);
        // colliders of things dragged out of the backpack stand toward the camera (center z < 0), as a thick Unity
        // collider would, so the copy DragGameCommand puts at z = 0 is under the pointer rather than the grid or runic behind
        Box(rg, 1, 1).center = new Vector3(0, 0, -3);
        // The box center of -3 is scaled by the z scale of 0.1, so it sits at world z -0.3
        // relative to the runic.
        var r = rg.AddComponent<runic>();
        r.iconImage = Sprite("iconImage", rg).gameObject;
        r.objectImage = Sprite("objectImage", rg, z: -0.01f).gameObject;
        r.frame = Sprite("frame", rg, z: -0.02f).gameObject;
        r.healthBar = Bar("healthBar", rg, 0, 0.6f).gameObject;
        r.ManaBar = Bar("ManaBar", rg, 0, -0.6f).gameObject;
        r.rangeIndicator = Sprite("rangeIndicator", rg, z: 0.05f).gameObject;
        r.rangeIndicator.SetActive(false);
        var holder = Go("correctScaleHolder", rg);
        // Reflection reaches the private field. If the field were renamed, GetField would return
        // null and this line would throw during load.
        typeof(runic).GetField("correctScaleHolder", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(r, holder); // [SerializeField] private
        r.resurrectTimer = Tmp("resurrectTimer", rg);
        r.damageText = damageText;
        r.bullet = bulletPrefab;
        r.healBullet = healBulletPrefab;
        r.targetlessBullet = targetlessPrefab;
        r.damageHitbox = damageHitbox;
        r.equipment = equipmentPrefab;
        // These manager references only exist once the objects above are built, which is why the
        // runic is made after them.
        r.gm = gmGo; r.gamemanager = gm; r.uimanager = ui; r.playermanager = player; r.theCamera = cam;
        var runicPrefab = Prefab(rg);
        // ae and rn are the equipment and rune components created earlier. Their manager fields
        // are set only here, because gmGo, ui, player and cam did not exist when they were built.
        ae.gm = gmGo; ae.gamemanager = gm; ae.uimanager = ui; ae.playermanager = player; ae.theCamera = cam;
        rn.gm = gmGo; rn.gamemanager = gm; rn.uimanager = ui; rn.playermanager = player; rn.theCamera = cam;

        // --- grids
        var gridsRoot = Go("grids");
        // The mine prefab that the plain grid prefab receives on the line below.
        var mine = Go("mineOnGrid");
        Sprite("mineIcon", mine, z: -0.01f);
        var gridPre = Grid<baseGrid>("grid", valid: true);
        gridPre.GetComponent<baseGrid>().mineOnGrid = Prefab(mine);
        var shop = Grid<shopGrid>("shopGrid");
        var sg = shop.GetComponent<shopGrid>();
        sg.priceText = Tmp("priceText", shop);
        // The shop grid points at the runic template component, not at a runic prefab clone.
        sg.runic = r;
        var sell = Grid<sellGrid>("sellGrid");
        var refresh = Grid<baseGrid>("refreshGrid", canPlace: false);
        Tmp("refreshPrice", refresh);
        var upgrade = Grid<baseGrid>("upgradeGrid", canPlace: false);
        // The Image is built under a new Canvas, and that Canvas moves under the upgrade grid.
        // Program's "F long-hold ring" line finds it as an object named Image whose grandparent is
        // upgradeGrid(Clone), so renaming any link breaks that output.
        Add<Image>("Image", MakeCanvas("Canvas")).transform.parent.SetParent(upgrade.transform, false);
        // Hidden by path right after building, so the ring starts invisible.
        upgrade.transform.Find("Canvas/Image").gameObject.SetActive(false);
        var mesh = Go("gridMeshCreate").AddComponent<gridMeshCreate>();
        // 5x5, matching the friendly and enemy blocks Program's usage text lists.
        mesh.meshRange = new gridMeshCreate.MeshRange { widght = 5, height = 5 };
        mesh.parentTran = gridsRoot.transform;
        mesh.gridPre = Prefab(gridPre);
        mesh.shopGrid = Prefab(shop);
        // gameManager.onGameStart casts [3] to craftingGrid and the clones of [4] to resultingGrid (createSpecial);
        // [0] (right of the shop row) is the sell grid, [1] shows the refresh price, [2] holds the F long-hold ring.
        // [5] (between the crafting and result rows) has no role in the code: a plain grid nothing can be dropped on.
        mesh.specialGrids = new[] { Prefab(sell), Prefab(refresh), Prefab(upgrade), Prefab(Grid<craftingGrid>("craftingGrid")),
            Prefab(Grid<resultingGrid>("resultingGrid", canPlace: false)), Prefab(Grid<baseGrid>("craftArrowGrid", canPlace: false)) };

        // --- tech tree (world objects; active at load, the code hides it after loading the save)
        var tt = Go("techTree", z: -0.5f);
        var ttm = tt.AddComponent<techtreeManager>();
        // Keyed by class name, so the prerequisite names in layout resolve to the node objects.
        var nodes = new Dictionary<string, abstractNode>();
        // save-file order of allNodes (22 entries) with position and prerequisites
        var layout = new (Type t, float x, float y, string[] prev)[]
        {
            (typeof(light), 2, -6, new[] { "recycle" }), (typeof(astral), 8, -2, new[] { "light" }),
            (typeof(relax), 14, -2, new[] { "astral" }), (typeof(explore), -10, 4, new[] { "origin" }),
            (typeof(climb), -10, -4, new[] { "origin" }), (typeof(origin), -16, 0, new string[0]),
            (typeof(greed), -4, -4, new[] { "climb" }), (typeof(recycle), -4, -8, new[] { "climb" }),
            (typeof(ghost), -4, 4, new[] { "explore" }), (typeof(knowledge), 2, 4, new[] { "ghost" }),
            (typeof(world), 14, -10, new[] { "runeUnlock" }), (typeof(responsibility), 2, 8, new[] { "growth" }),
            (typeof(growth), -4, 8, new[] { "explore" }), (typeof(preparation), 8, 8, new[] { "responsibility" }),
            (typeof(infrastructure), 8, -6, new[] { "light" }), (typeof(infrastructureII), 14, -6, new[] { "infrastructure" }),
            (typeof(hidden), -16, -8, new string[0]), (typeof(runeUnlock), 8, -10, new[] { "light" }),
            (typeof(WSattack), -16, 10, new[] { "origin" }), (typeof(WSattackspeed), -10, 10, new[] { "origin" }),
            (typeof(WShealth), -16, 6, new[] { "origin" }), (typeof(WSarmor), -10, 0, new[] { "origin" }),
        };
        // The first pass only creates nodes. Links need a second pass, because a node can name a
        // prerequisite listed after it: light, the first entry, needs recycle, the eighth.
        foreach (var (t, x, y, _) in layout)
        {
            var n = Go(t.Name, tt, x, y);
            // A 2x2 solid box gives right clicks from Program something to hit on each node.
            Box(n, 2, 2);
            Sprite("image", Sprite("visible", n).gameObject, z: -0.01f);
            nodes[t.Name] = (abstractNode)n.AddComponent(t);
            ttm.allNodes.Add(nodes[t.Name]);
        }
        foreach (var (t, x, y, prev) in layout)
        {
            var n = nodes[t.Name];
            // A name missing from the dictionary would throw KeyNotFoundException during load.
            n.prevNodes = prev.Select(p => nodes[p]).ToArray();
            // Each connecting line sits halfway between the node and its prerequisite, in the
            // node's local space. For astral at (8,-2) and light at (2,-6), the line goes at
            // (-3,-2), the tree point (5,-4), pushed back to z 0.05.
            n.connects = n.prevNodes.Select(p => Sprite("line_" + p.name, n.gameObject,
                (p.transform.localPosition.x - x) / 2, (p.transform.localPosition.y - y) / 2, 0.05f).gameObject).ToArray();
            // Always empty here; Build sets no next-node links.
            n.Nexts = new abstractNode[0];
        }
        ttm.player = player;
        ttm.runeUnlockedNode = nodes["runeUnlock"];

        // --- rune page (world objects, shown by enableRunePage)
        var rp = Go("runePage", z: -0.5f, active: false);
        var runePage = rp.AddComponent<runePage>();
        runePage.ui = ui;
        runePage.allRuneSlots = new List<runeSlot>();
        // Fourteen slots in two rows of seven. x = -12 + 4·(i mod 7) runs -12..12, and y is 3 for
        // i < 7, otherwise -3. So slot 8 (i = 7) sits at (-12,-3).
        for (int i = 0; i < 14; i++)
        {
            var slot = Add<runeSlot>("runeSlot" + (i + 1), rp, -12 + 4 * (i % 7), i < 7 ? 3 : -3);
            // Slot numbers are 1-based and match the object names runeSlot1..runeSlot14.
            slot.slotNumber = i + 1;
            slot.gameObject.AddComponent<SpriteRenderer>();
            runePage.allRuneSlots.Add(slot);
        }

        // --- always-on bar: souls, mines, meta resources, Esc popup, end of game
        var top = MakeCanvas("topCanvas");
        ui.soulText = Tmp("soulText", top);
        // Five mine counters, named mineText1..mineText5.
        ui.mineTexts = Enumerable.Range(1, 5).Select(i => Tmp("mineText" + i, top)).ToArray();
        // The three meta resource displays start hidden, each with a text child uiManager fills.
        ui.timeFlask = Go("timeFlask", top, active: false);
        ui.timeFlaskText = Tmp("timeFlaskText", ui.timeFlask);
        ui.enemyFragment = Go("enemyFragment", top, active: false);
        ui.enemyFragmentText = Tmp("enemyFragmentText", ui.enemyFragment);
        ui.runeEnergy = Go("runeEnergy", top, active: false);
        ui.runeEnergyText = Tmp("runeEnergyText", ui.runeEnergy);
        var popup = Panel("popUpMenu", top, active: false);
        Btn("popUpClose", popup, gm.popupMenuToggle);
        Btn("popUpQuit", popup, gm.quitGame);
        // The end-of-game panel is created active. It is in panels, so Program lists it whenever
        // it is active.
        ui.endBattle = Panel("endBattle", top);
        ui.endBattleWaveCount = Tmp("endBattleWaveCount", ui.endBattle);
        ui.endBattleScoreIndicate = Tmp("endBattleScoreIndicate", ui.endBattle);
        ui.endgameSpoilCount = Tmp("endgameSpoilCount", ui.endBattle);
        ui.endGameContinue = Btn("endGameContinue", ui.endBattle, gm.backToMenu);
        var spoils = Add<itemPanel>("endGameSpoils", ui.endBattle);
        spoils.contents = ScrollView(spoils.gameObject);
        // Both item panels, this one and ownedRunes, get the same spoil, rune item and rune
        // prefabs.
        spoils.spoilsItem = spoilItem; spoils.runesItem = runeItem; spoils.rune = runePrefab;

        // --- menu
        var menu = MakeCanvas("menuCanvas");
        ui.menuCanvas = menu;
        ui.difficultyIndicator = Txt("difficultyIndicator", menu);
        ui.spoilLevelIndicator = Txt("spoilLevelIndicator", menu);
        ui.rewardMultIndicator = Txt("rewardMultIndicator", menu);
        var startButton = Btn("startButton", menu, gm.onGameStart);
        // The difficulty buttons differ only in the step they pass: +1 or -1.
        Btn("difficultyUp", menu, () => gm.shiftDifficulty(1));
        Btn("difficultyDown", menu, () => gm.shiftDifficulty(-1));
        var techTreeButton = Btn("techTreeButton", menu, gm.enableTechTree);
        ui.RunePageButton = Btn("runePageButton", menu, gm.enableRunePage);
        Btn("shopPanelButton", menu, gm.enableShopPanel);
        var quitButton = Btn("quitButton", menu, gm.quitGame);
        // the menu labels uiManager.Start fills from UITextAtlas[0,1,2,13]: Start Game, Tech Tree, Runes, Quit
        ui.menuTexts = new[] { Txt("startButtonText", startButton.gameObject), Txt("techTreeButtonText", techTreeButton.gameObject),
            Txt("runePageButtonText", ui.RunePageButton.gameObject), Txt("quitButtonText", quitButton.gameObject) };

        // --- tech tree UI, meta shop panel, rune page UI (menu-side panels)
        ui.techTree = tt;
        // Hidden at build, as is runeUI below.
        ui.techTreeUI = MakeCanvas("techTreeUI");
        ui.techTreeUI.SetActive(false);
        Btn("techTreeBack", ui.techTreeUI, gm.disableTechTree);
        var nd = Add<nodeDisplayManager>("nodeDisplay", ui.techTreeUI);
        var ndg = nd.gameObject;
        nd.nodeImage = Add<Image>("nodeImage", ndg);
        nd.nodeName = Tmp("nodeName", ndg);
        nd.nodeSimpleDes = Tmp("nodeSimpleDes", ndg);
        nd.nodeFullDes = Tmp("nodeFullDes", ndg);
        nd.nodeBuff = Tmp("nodeBuff", ndg);
        nd.nodeLevel = Tmp("nodeLevel", ndg);
        // Program's "nodeUpgrade" click goes to upgradeSelectedNode, so which node gets upgraded
        // depends on the one selected before, for example by rclick.
        nd.UpgradeButton = Btn("nodeUpgrade", ndg, nd.upgradeSelectedNode);
        Tmp("UpgradeText", nd.UpgradeButton.gameObject);
        nd.priceIndicator = Go("priceIndicator", ndg);
        Tmp("PriceIcon", nd.priceIndicator);
        Tmp("Price", nd.priceIndicator);
        nd.extraPriceIndicatorHolder = Go("extraPrices", ndg);
        // Starts empty; nothing in Build adds to it.
        nd.extraPriceIndicators = new List<GameObject>();
        ttm.techTreeDisplay = ndg;

        // Left active at build, unlike techTreeUI and runeUI.
        ui.shopUI = MakeCanvas("shopUI");
        Btn("shopPanelBack", ui.shopUI, gm.disableShopPanel);

        ui.runePage = rp;
        ui.runeUI = MakeCanvas("runeUI");
        ui.runeUI.SetActive(false);
        Btn("runePageBack", ui.runeUI, gm.disableRunePage);
        ui.readLimitText = Tmp("readLimitText", ui.runeUI);
        ui.runeBuffDisplayPanel = Go("runeBuffs", ui.runeUI);
        var owned = Add<itemPanel>("ownedRunes", ui.runeUI);
        // Items land in Content, three levels below ownedRunes, which is why Program's uidrag can
        // address one as ownedRunes/runeItem.
        owned.contents = ScrollView(owned.gameObject);
        owned.spoilsItem = spoilItem; owned.runesItem = runeItem; owned.rune = runePrefab;
        ui.ownedRunesDisplayPanel = owned;
        var rd = Add<runeDisplayManager>("runeDisplay", ui.runeUI);
        // The rune detail panel starts hidden. Its buttons are reachable through Program only
        // while it is active.
        rd.gameObject.SetActive(false);
        rd.runeSprite = Add<Image>("runeImage", rd.gameObject);
        rd.title = Tmp("runeTitle", rd.gameObject);
        rd.statsDisplay = Tmp("runeStats", rd.gameObject);
        rd.putbackButton = Btn("runePutBack", rd.gameObject, rd.putBack);
        Btn("runeShatter", rd.gameObject, rd.shatterSelectedRune);
        rd.shatterGainDisplay = Tmp("runeShatterGain", rd.gameObject);
        rd.upgradeButton = Btn("runeUpgrade", rd.gameObject, rd.upgradeSelectedRune);
        rd.upgradeCostDisplay = Tmp("runeUpgradeCost", rd.gameObject);
        rd.runeDisplayPanel = owned;
        rd.uimanager = ui;
        ui.runeDisplayPanel = rd.gameObject;

        // --- battle HUD
        ui.battleCanvas = battle;
        ui.cashText = Tmp("cashText", battle);
        ui.waveText = Tmp("waveText", battle);
        ui.waveAttack = Tmp("waveAttack", battle);
        ui.waveHealth = Tmp("waveHealth", battle);
        ui.scoreText = Tmp("scoreText", battle);
        ui.MDPSText = Tmp("MDPSText", battle);
        ui.spoilCount = Tmp("spoilCount", battle);
        // Program finds this bar by its name "waveProgressBar" to print the wave percentage.
        ui.waveProgressBar = Add<Image>("waveProgressBar", battle);
        ui.playerLevel = Txt("playerLevel", battle);
        ui.playerXP = Txt("playerXP", battle);
        ui.playerXPBar = Bar("playerXPBar", battle);
        // Five draw-chance labels, named drawChance1..drawChance5.
        ui.drawChanceIndicators = Enumerable.Range(1, 5).Select(i => Txt("drawChance" + i, battle)).ToArray();
        ui.populationIndicator = Txt("populationIndicator", battle);
        Btn("pauseButton", battle, gm.pause);
        Btn("theShopButton", battle, ui.theShopActivate);
        // The shop panel starts hidden and is opened by theShopButton through ui.theShopActivate.
        ui.theShop = Panel("theShop", battle, active: false);
        ui.kindDisplayer = Panel("kindDisplayer", battle);
        // Named plainly "Toggle", so Program addresses it as kindDisplayer/Toggle.
        Tog("Toggle", ui.kindDisplayer);
        Go("holder", ui.kindDisplayer);
        ui.abilityDisplayer = Panel("abilityDisplayer", battle);
        Go("holder", ui.abilityDisplayer);
        ui.abilitySwitch = Tog("abilitySwitch", battle);
        ui.iconHolder = iconHolderPrefab;
        ui.generalText = generalText;
        ui.enemyInfo = enemyInfoPrefab;
        ui.enemyInfoItems = new List<enemyInfo>();
        ui.enemyInfoPanel = Panel("enemyInfoPanel", battle);
        Go("holder", ui.enemyInfoPanel);
        ui.runicDisplayer = RunicDisplay("runicDisplayer", battle, active: false).gameObject;
        // backpack: the child paths KnapsackPanel.Start and CreateKnapsack find; its switch is bpSwitch
        var bpPanel = Panel("GameObject", bp.gameObject);
        // Program's toggle line prints the last two path parts, so this switch shows as BG/Switch.
        var bpSwitch = Tog("Switch", Go("BG", bpPanel));
        Add<Image>("Arrow", Go("Background", bpSwitch.gameObject));
        // A one-element array holding the Content of the backpack's scroll view.
        bp.contents = new[] { ScrollView(Go("ScrollGroup", bpPanel)) };
        bp.runicitem = runicItem; bp.equipmentItem = equipmentItem;
        // Items dragged out of the backpack use the runic prefab and the equipment prefab.
        bp.placableobject = runicPrefab; bp.equipment = equipmentPrefab;
        ui.backpack = bp.gameObject;
        ui.bpSwitch = bpSwitch;
        // in-game workshop: items 0..3 = Attack, Attack Speed, Health, Armor
        wsc.upgradeItems = new[] { "Attack", "AttackSpeed", "Health", "Armor" }.Select(s =>
        {
            var item = Add<upgradeItem>("upgrade" + s + "Item", ws);
            item.text = Tmp("upgrade" + s + "Text", item.gameObject);
            // The node key comes from the lowered suffix: "AttackSpeed" becomes "attackspeed", so
            // the key is WSattackspeed, matching the layout's class names.
            item.bonusNode = nodes["WS" + s.ToLowerInvariant()];
            // Names the buttons upgradeAttack, upgradeAttackSpeed, upgradeHealth and upgradeArmor,
            // the names Program's button list gives.
            Btn("upgrade" + s, item.gameObject, item.upgrade);
            return item;
        }).ToArray();
        ui.ingameworkshop = ws;
        ui.wsSwitch = Tog("wsSwitch", battle);
        // Created active; its resume button calls battleMenuToggle.
        var inBattleMenu = Panel("inBattleMenu", battle);
        Btn("resumeButton", inBattleMenu, gm.battleMenuToggle);
        Btn("battleQuitButton", inBattleMenu, gm.quitGame);

        // --- manager fields
        ui.gm = gmGo;
        ui.gamemanager = gm;
        gm.gridmeshcreate = mesh;
        gm.implicitPlayer = playerGo;
        gm.ingameworkshop = wsc;
        gm.theRedLine = front;
        gm.inBattleMenu = inBattleMenu;
        gm.popUpMenu = popup;
        gm.endGameSpoilsIndicator = spoils;
        // gameManager gets the runic template component, the same one shopGrid and startRunics
        // receive.
        gm.runic = r;
        gm.gameSpeedMult = 1;
        // Program prints the active panels in this list's order.
        panels = new List<GameObject> { ui.menuCanvas, ui.techTree, ui.techTreeUI, ui.shopUI, ui.runePage, ui.runeUI, ui.runeDisplayPanel, ui.battleCanvas,
            ui.theShop, ui.enemyInfoPanel, ui.runicDisplayer, inBattleMenu, popup, ui.endBattle };
        // Only the four regular enemies go here.
        wm.enemy = new[] { grunt, runner, brute, archer };
        wm.bossEnemy = boss;
        player.gamemanager = gmGo;
        player.ingameworkshop = wsc;
        // The only starting runic is the template itself.
        player.startRunics = new[] { r };
        player.theAtlas = atlas;
        player.knapsackpanel = bp;
        player.ownedTechTree = ttm;
        player.ownedRunePage = runePage;
        player.playerXPBar = ui.playerXPBar.gameObject;
        // Both lists start empty.
        player.ownedAbilities = new List<abstractAbility>();
        player.potentialAbilities = new List<string>();
    }
}
