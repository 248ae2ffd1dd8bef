// The game's two scenes and its resources, built in code as Unity would load them (there are no
// scene files here). Every public object field of a script gets an object named after the field
// with that component (array entries named field + index); art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStub;
using Object = UnityEngine.Object;

public static class Scenes
{
    /// <summary>
    /// Entry counts for the array fields Wire fills, keyed by field name; any other array gets 3
    /// entries.
    /// </summary>
    static readonly Dictionary<string, int> arraySizes = new Dictionary<string, int>
    {
        { "levelBtns", 10 }, { "levelSprites", 10 }, { "levelLockSprites", 10 }, { "shopItems", 4 }, { "sps", 2 },
    };

    public static void Register()
    {
        Engine.AddScene("UIScene", UIScene);
        Engine.AddScene("GameScene", GameScene);
        // Asset keeps the sound manager outside the scene; it is wired here once and stored as the
        // resource SoundMgr.
        GameObject sound = Engine.Asset("SoundMgr");
        Wire(sound.AddComponent<GameSoundMgr>());
        Engine.AddResource("SoundMgr", sound);
        // One monster prefab and one weapon prefab are made once and shared by all ten levels,
        // through MonsterFat_1.monsterPre and HiddenWeapon.Weapon.
        GameObject monster = Monster(Engine.Asset("Monster_1_1"), typeof(Monster_1_1));
        // The weapon's box is 0.3 by 0.3 and carries the same monster tag as the monsters' boxes.
        GameObject weapon = Box(Engine.Asset("Weapon"), 0.3f, 0.3f, "monster");
        Add(weapon, typeof(tk2dSprite));
        // Levels 1 to 10 are built alike, each a separate asset under GameMap/Level/Level_N.
        for (int i = 1; i <= 10; i++) Engine.AddResource("GameMap/Level/Level_" + i, Level("Level_" + i, monster, weapon));
        // Seven endless chunks, Chunk_0 to Chunk_6, all with the same layout.
        for (int i = 0; i < 7; i++) Engine.AddResource("GameMap/Endless/Chunk_" + i, Chunk("Chunk_" + i));
    }

    static void UIScene()
    {
        GameObject ui = Obj("UISceneMgr", null, typeof(UISceneMgr));
        Obj("Mask", ui.transform, typeof(Image));
        GameObject hint = Obj("hintBG", ui.transform, typeof(tk2dSprite));
        Obj("hintSprite", hint.transform, typeof(tk2dSprite));
        Obj("hintTextSprite", hint.transform, typeof(tk2dSprite));
        Obj("Cloud", ui.transform, typeof(tk2dSprite));
        GameObject newUI = Obj("NewUI", ui.transform, typeof(NewPanel));
        // Fields named in the layout go under NewUI, LevelMenu or hintBG, each found anywhere
        // under UISceneMgr or else made under it; all other fields go straight under UISceneMgr.
        Wire(ui.GetComponent<UISceneMgr>(), "NewUI: quitBtn shareBtn rankBtn shopBtn nameSprite headSetSprite;" +
            " LevelMenu: levelBtns levelSprites levelLockSprites backBtn endlessBtn endlessSprite endlessLockSprite; hintBG: hintBG_4399");
        Wire(newUI.GetComponent<NewPanel>());
        // shareBtn exists only once Wire has made it under NewUI, so this Find must come after the
        // Wire call.
        GameObject share = Find(ui, "shareBtn");
        Obj("btnBG", share.transform, typeof(tk2dSprite));
        Wire(share.AddComponent<ButtonClickBGChange>());
        // Hiding happens while Engine.Load still holds the new objects asleep. Load wakes only
        // roots active in the hierarchy, and Activate skips inactive children, so these objects
        // stay unwoken.
        Hide(ui, "hintBG NewUI LevelMenu");

        GameObject shop = Obj("ShopMgr", null);
        ShopMgr shopMgr = shop.AddComponent<ShopMgr>();
        Wire(shopMgr, "shopPanel: backBtn shopItems; buyResultPanel: buyResultSprite buyResultConfirmBtn");
        // shopItems holds 4 entries, set in arraySizes; each gets a Unit sprite and a NumText
        // reading "price".
        foreach (tk2dUIItem item in shopMgr.shopItems)
        {
            Obj("Unit", item.transform, typeof(tk2dSprite));
            Obj("NumText", item.transform, typeof(TextMesh)).GetComponent<TextMesh>().text = "price";
        }
        // Add also gives the button a Renderer, as it does for every sprite.
        Add(shopMgr.buyResultConfirmBtn.gameObject, typeof(tk2dSlicedSprite));
        // Each name must exist under ShopMgr by now, made by Wire or by the lines above, since
        // Find returns null for a missing name.
        Hide(shop, "shopPanel buyResultPanel mask");

        // One object carries all the SDK receivers, so message methods sent by Engine.Broadcast
        // reach every one of them.
        Obj("TJSDK", null, typeof(TJSDK), typeof(TjSdk), typeof(TJFacebookAD), typeof(TJVungle), typeof(TJBatmobi),
            typeof(TJHomeWatcherReceiver), typeof(TJBusinessReceiver), typeof(TJGooglePlay));
        // Tagged MainCamera so lookups of the main camera by tag find it.
        Obj("MainCamera", null, typeof(tk2dCamera)).tag = "MainCamera";
        Obj("Anchor", null, typeof(tk2dCameraAnchor), typeof(AnchorController));
        Obj("Yun", null, typeof(YunMove), typeof(tk2dSprite));
    }

    static void GameScene()
    {
        GameObject hero = Obj("Hero", null, typeof(HeroCtrl), typeof(CharacterController), typeof(BoxCollider));
        hero.tag = "Player";
        // Box makes the BoxCollider a 0.5 by 1 trigger and leaves the tag alone. The next line
        // turns it back into a solid collider, so this order matters.
        Box(hero, 0.5f, 1f, null);
        hero.GetComponent<BoxCollider>().isTrigger = false;
        Collider controller = hero.GetComponent<CharacterController>();
        // A centre 0.5 up with height 1 makes the body span 0 to 1 above the hero's position,
        // matching its box.
        controller.center = new Vector3(0, 0.5f, 0);
        controller.size = new Vector3(0.5f, 1f, 1f);
        GameObject head = Obj("Head", hero.transform, typeof(HeroTrigger));
        // Box first centres the head at 0.1; moving it to 0.9 puts the 0.2-high box at 0.8 to 1.0,
        // the top of the body.
        Box(head, 0.4f, 0.2f, null).GetComponent<BoxCollider>().center = new Vector3(0, 0.9f, 0);
        // Wired after the colliders are set; Wire leaves already filled fields as they are.
        Wire(hero.GetComponent<HeroCtrl>());

        GameObject cam = Obj("MainCamera", null, typeof(CameraMove_zh), typeof(tk2dCamera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 1, -10);
        CameraMove_zh move = cam.GetComponent<CameraMove_zh>();
        // Set before Wire, which fills only empty fields, so these keep the scene camera and the
        // hero.
        move.mainCamera = cam.GetComponent<tk2dCamera>();
        move.character = hero.transform;
        Obj("Mask", cam.transform, typeof(Image));
        Wire(move);

        Obj("MapLoader", null, typeof(MapLoader));
        Obj("ReviveMgr", null, typeof(ReviveMgr));
        Wire(Obj("TimeCtrl", null, typeof(TimeCtrl)).GetComponent<TimeCtrl>());
        GameObject panels = Obj("GamePanelMgr", null);
        // overobj and finishobj are fields under overPanel and also parents of other fields. Make
        // looks names up first, so whichever is made first is reused and each name exists only
        // once.
        Wire(panels.AddComponent<GamePanelMgr>(), "revivePanel: reviveConfirmBtn reviveCloseBtn reviveWatchAdBtn reviveHint reviveTimesText;" +
            " overPanel: overobj finishobj overRestartBtn overShareBtn overBackAdBtn nextLevelBtn endTitleText noAdText;" +
            " overobj: overProgerssText; finishobj: finishTimeText finishTimeShadowText; ShareInputPanel: inputField shareInputBtn");
        Hide(panels, "revivePanel overPanel ShareVideoPanel ShareInputPanel");
        Wire(Obj("GameUICtrl", null, typeof(GameUICtrl)).GetComponent<GameUICtrl>());
        GameObject canvas = Obj("GameCanvas", null, typeof(GameCanvas));
        Wire(canvas.GetComponent<GameCanvas>());
        Hide(canvas, "recImg");
        Wire(Obj("Hint", null, typeof(Hint)).GetComponent<Hint>());
        Wire(Obj("PromitPanel", null, typeof(PromitPanel)).GetComponent<PromitPanel>());
        GameObject pause = Obj("PauseMono", null, typeof(PauseMono));
        Wire(pause.GetComponent<PauseMono>());
        Hide(pause, "Shadow");
        Wire(Obj("PhoneCamera", null, typeof(Image), typeof(PhoneCamera)).GetComponent<PhoneCamera>());
        BGMove bg = Obj("BGMove", null, typeof(BGMove)).GetComponent<BGMove>();
        // Set before Wire so this field keeps the scene camera.
        bg.camera = cam.transform;
        Wire(bg);
        // wu and yun have the default 3 entries. i - 1 runs -1, 0, 1, putting the wu sprites at x
        // -3.7331, 0 and 3.7331, and the yun sprites at -3.32, 0 and 3.32 at height 2.
        for (int i = 0; i < 3; i++)
        {
            Add(bg.wu[i].gameObject, typeof(tk2dSprite)).transform.position = new Vector3((i - 1) * 3.7331f, 0, 0);
            Add(bg.yun[i].gameObject, typeof(tk2dSprite)).transform.position = new Vector3((i - 1) * 3.32f, 2, 0);
        }
        Obj("ScreenRec", null, typeof(ScreenRec));
    }

    /// <summary>A level: revive points, one of each level object along the way, and the Finish.
    /// Monsters hover at a height a walking hero passes under; the die box must be jumped.</summary>
    static GameObject Level(string name, GameObject monsterPre, GameObject weapon)
    {
        GameObject map = Engine.Asset(name);
        // Revive points at x 4, 10, 18, 26 and 34, all at height 0 under one RevivePoints object.
        Points(map, 4, 10, 18, 26, 34);
        // The die box stands at x 8, between the first two revive points, 0.4 wide and 0.3 high.
        Box(Place(map, "DieBox", 8, 0, typeof(tk2dSprite)), 0.4f, 0.3f, "die");
        FloorMove floor = Place(map, "MoveFloor", 12, 0, typeof(FloorMove)).GetComponent<FloorMove>();
        floor.moveDirction = MoveDirection.leftRight;
        floor.moveSpeed = 1;
        floor.moveDictanceLimit = 2;
        // The tagged box is a child of the floor, so it moves with it.
        Box(Obj("Trigger", floor.transform, typeof(tk2dSprite)), 1.5f, 0.2f, "movefloor");
        GameObject drop = Box(Place(map, "DropFloor", 15, 0, typeof(FloorDrop), typeof(Rigidbody), typeof(tk2dSprite)), 1.5f, 0.2f, "floor");
        drop.GetComponent<Rigidbody>().useGravity = false;
        // At height 1.4 its 0.5-high box spans 1.4 to 1.9, above the hero's 0-to-1 body.
        Monster(Place(map, "Monster_1", 20, 1.4f), typeof(Monster_1));
        // A 1 by 3 box; the null tag leaves the object's tag unchanged.
        MonsterFat_1 fat = Box(Place(map, "MonsterFat_1", 23, 0, typeof(MonsterFat_1)), 1f, 3f, null).GetComponent<MonsterFat_1>();
        fat.monsterPre = monsterPre.GetComponent<MonsterMoveBase>();
        fat.birthPos = Obj("birthPos", fat.transform).transform;
        // The birth point sits 2 to the right of the fat monster and 1.5 above it.
        fat.birthPos.localPosition = new Vector3(2, 1.5f, 0);
        BigMonster big = Box(Place(map, "BigMonster", 29, 1.4f, typeof(BigMonster), typeof(tk2dSprite)), 0.8f, 0.5f, "monster").GetComponent<BigMonster>();
        big.MoveSpeed = 1;
        // Limits 28 and 30 lie one unit on either side of its start at 29.
        big.MaxLeftX = 28;
        big.MaxRightX = 30;
        HiddenWeapon thrower = Place(map, "HiddenWeapon", 33, 1.4f, typeof(HiddenWeapon)).GetComponent<HiddenWeapon>();
        thrower.Weapon = weapon;
        // EndX 30 lies to the left of its position at 33.
        thrower.EndX = 30;
        thrower.Interval = 2;
        thrower.Speed = 2;
        // The finish stands at x 38, 3 high, past the last revive point at 34.
        Box(Place(map, "Finish", 38, 0, typeof(tk2dSprite)), 0.4f, 3f, "Finish");
        return map;
    }

    /// <summary>An endless chunk, 10 long: a revive point, a die box and its End.</summary>
    static GameObject Chunk(string name)
    {
        GameObject map = Engine.Asset(name);
        Points(map, 1);
        Box(Place(map, "DieBox", 6, 0, typeof(tk2dSprite)), 0.4f, 0.3f, "die");
        Place(map, "End", 10, 0);
        return map;
    }

    static void Points(GameObject map, params float[] xs)
    {
        GameObject points = Obj("RevivePoints", map.transform);
        foreach (float x in xs) Place(points, "Point", x, 0);
    }

    static GameObject Monster(GameObject go, Type script)
    {
        Add(go, script);
        go.AddComponent<Rigidbody>().useGravity = false;
        Box(go, 0.5f, 0.5f, "monster");
        Obj("Sprite", go.transform, typeof(tk2dSprite));
        // A slightly larger 0.54 box on a child, also tagged monster, surrounds the 0.5 body box.
        Box(Obj("Trigger", go.transform), 0.54f, 0.54f, "monster");
        return go;
    }

    static GameObject Place(GameObject parent, string name, float x, float y, params Type[] parts)
    {
        GameObject go = Obj(name, parent.transform, parts);
        // Positions are local, relative to the parent.
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>A trigger box standing on the object's position; a null tag leaves the tag alone.</summary>
    static GameObject Box(GameObject go, float width, float height, string tag)
    {
        // An existing BoxCollider is reused, so calling Box again resizes the same collider.
        BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(width, height, 1);
        // A centre at half the height puts the box's bottom on the position: height 3 spans 0 to
        // 3.
        box.center = new Vector3(0, height / 2, 0);
        if (tag != null) go.tag = tag;
        return go;
    }

    static GameObject Obj(string name, Transform parent, params Type[] parts)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the new object's zero local position rather than its world position.
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type part in parts) Add(go, part);
        return go;
    }

    /// <summary>Sprites and text meshes come with their renderer, as in Unity.</summary>
    static Component Add(GameObject go, Type part)
    {
        // The Renderer is added first and only once, so a sprite and a text mesh on one object
        // share it, and Show can read its enabled flag.
        if ((typeof(tk2dBaseSprite).IsAssignableFrom(part) || part == typeof(TextMesh)) && go.GetComponent<Renderer>() == null)
            go.AddComponent<Renderer>();
        // A component of that type already on the object is returned instead of adding a second
        // one.
        return go.GetComponent(part) ?? go.AddComponent(part);
    }

    static GameObject Find(GameObject root, string name)
    {
        // Depth first, the root before its children in child order. It walks transforms, so
        // inactive objects are found too.
        if (root.name == name) return root;
        return Enumerable.Range(0, root.transform.childCount).Select(i => Find(root.transform.GetChild(i).gameObject, name))
            .FirstOrDefault(found => found != null);
    }

    static void Hide(GameObject root, string names)
    {
        // Names are split on single spaces, and each must exist under root, since Find returns
        // null for a missing one.
        foreach (string name in names.Split(' ')) Find(root, name).SetActive(false);
    }

    /// <summary>Gives each empty public object field of the script an object named after it, found
    /// under the script's root or made; layout says which fields go under which parent
    /// ("parent: field field; ..."), the rest go under the script's object.</summary>
    static T Wire<T>(T script, string layout = "") where T : Component
    {
        Dictionary<string, string> parents = new Dictionary<string, string>();
        // Each group "parent: a b" maps its fields to that parent; a field named twice keeps the
        // later parent.
        foreach (string group in layout.Split(';', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] sides = group.Split(':');
            foreach (string field in sides[1].Split(' ', StringSplitOptions.RemoveEmptyEntries)) parents[field] = sides[0].Trim();
        }
        GameObject root = script.gameObject;
        while (root.transform.parent != null) root = root.transform.parent.gameObject;
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // Fields already set, and fields whose type is not a Unity Object, are skipped, so a
            // value assigned before Wire is kept.
            if (f.GetValue(script) != null || !typeof(Object).IsAssignableFrom(type)) continue;
            string parent;
            // A named parent is found in the tree, or else made under the script's object.
            Transform under = parents.TryGetValue(f.Name, out parent) ? (Find(root, parent) ?? Obj(parent, script.transform)).transform : script.transform;
            if (!f.FieldType.IsArray)
            {
                f.SetValue(script, Make(type, f.Name, root, under));
                continue;
            }
            int size;
            // levelBtns gets 10 entries named levelBtns0 to levelBtns9; an unlisted array gets 3.
            Array array = Array.CreateInstance(type, arraySizes.TryGetValue(f.Name, out size) ? size : 3);
            for (int i = 0; i < array.Length; i++) array.SetValue(Make(type, f.Name + i, root, under), i);
            f.SetValue(script, array);
        }
        return script;
    }

    static Object Make(Type type, string name, GameObject root, Transform under)
    {
        // Unity Object types that are neither GameObject nor Component are created bare, named
        // after the field, and placed in no tree.
        if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
        {
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
        // A same-named object already in the tree is used, so two fields with one name share one
        // object.
        GameObject go = Find(root, name) ?? Obj(name, under);
        if (type == typeof(GameObject)) return go;
        // A Transform field gets the object's own transform; any other component type goes through
        // Add, which reuses a component already there.
        return type == typeof(Transform) ? go.transform : Add(go, type);
    }
}
