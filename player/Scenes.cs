// The host's part of the game that the engine's editor would hold: the build list (0 logo, 1 menu,
// 2 to 4 the levels of Levels.xml) and the prefabs, built in code with just the objects, names,
// tags, components and inspector fields that the game's scripts look up. Screen and world share
// coordinates: the play area lies in the middle, the palette along the bottom, buttons along the top.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Must run before Host.Start. The order of Scenes.Add sets the build index: logo 0, menu 1,
    /// levels 2 to 4.
    /// </summary>
    public static void Register()
    {
        Host.Scenes.Add(Logo);
        Host.Scenes.Add(Menu);
        for (int level = 1; level <= 3; level++)
        {
            // Each lambda captures its own copy. Capturing the loop variable would make all three
            // builders see 4 once the loop ends.
            int number = level;
            Host.Scenes.Add(() => Level(number));
        }
        // The three box prefabs differ only in collider width (60, 100, 140; height 20).
        // Host.Prefab takes them out of the scene, so they appear only through Resources.Load.
        Host.Prefab("Obj/BoxOne", NewBox("BoxOne", 60));
        Host.Prefab("Obj/BoxTwo", NewBox("BoxTwo", 100));
        Host.Prefab("Obj/BoxThree", NewBox("BoxThree", 140));
        GameObject wormhole = NewBox("Wormhole", 40);
        // The entrance is a trigger with WormholeEntrance; the exit stays solid, tagged
        // "Wormhole2", with an "OutPosition" child 30 above it.
        wormhole.GetComponent<Collider2D>().isTrigger = true;
        wormhole.AddComponent<WormholeEntrance>();
        Host.Prefab("Obj/Wormhole", wormhole);
        GameObject wormholeExit = NewBox("Wormhole2", 40);
        wormholeExit.tag = "Wormhole2";
        NewObject("OutPosition", wormholeExit, 0, 30);
        Host.Prefab("Obj/Wormhole2", wormholeExit);
        // A marker at the origin, unrotated, built by NewMarker below.
        Host.Prefab("RoadWormhole", NewMarker(0, 0, 0));
        Host.Prefab("Ray", NewObject("Ray"));
        GameObject effect = NewObject("ThreeBoxDestory");
        effect.AddComponent<ParticleSystem>();
        Host.Prefab("Effect/ThreeBoxDestory", effect);
        // Four sprite holders, each with a sprite named after its object.
        foreach (string name in new[] { "Silence", "NoSilence", "Nolocked", "Locked" })
        {
            GameObject holder = NewObject(name);
            holder.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
            Host.Prefab(name, holder);
        }
    }

    static void Logo()
    {
        GameObject logo = NewObject("Logo");
        logo.AddComponent<Animator>();
        // The logo clip lasts one second; its event at the end calls LogoAnimaPlay.
        logo.AddComponent<LogoAnima>().Invoke("LogoAnimaPlay", 1);
    }

    static void Menu()
    {
        // The music starts while the scene is built, so the menu first shows it as "playing".
        NewObject("BackgroundMusic").AddComponent<AudioSource>().Play();
        NewObject("ADmanager").AddComponent<VungleAd>();
        NewObject("Sphere", null, 300, 450);
        GameObject manager = NewObject("MenuManager");
        GameMenuManager menu = manager.AddComponent<GameMenuManager>();
        manager.AddComponent<Main>();
        // Fields the scripts read from the inspector are filled in here.
        menu.cube = NewObject("Cube", null, 500, 450);
        GameObject canvas = NewUi("Canvas", null, 400, 300, 0, 0);
        NewButton("StartGamBtn", canvas, 400, 350);
        NewButton("SelectLevelButton", canvas, 400, 300);
        NewButton("ExitButton", canvas, 400, 250);
        GameObject silence = NewUi("Silence", canvas, 750, 560, 40, 40);
        silence.AddComponent<Image>();
        // Only the silence button gets a listener here. The other buttons carry GameButton and no
        // listener from this code.
        silence.AddComponent<Button>().onClick.AddListener(menu.SetSilence);
        // Full-screen containers are sized 0 by 0; their children carry their own positions and
        // sizes.
        menu.blackScene = NewUi("BlackScene", canvas, 400, 300, 0, 0).AddComponent<Animator>();
        GameObject levelUI = NewUi("LevelUI", canvas, 400, 300, 0, 0);
        levelUI.AddComponent<Animator>();
        GameObject seleLevUI = NewUi("SeleLevUI", levelUI, 400, 300, 0, 0);
        GameObject levels = NewUi("Level", seleLevUI, 400, 300, 0, 0);
        // Three siblings named "LevelButton" at x 300, 400 and 500, each with an empty "Text"
        // label.
        for (int i = 0; i < 3; i++)
        {
            NewLabel("Text", NewButton("LevelButton", levels, 300 + 100 * i, 150), "");
        }
        NewButton("CloseLevUIButton", seleLevUI, 700, 500);
    }

    /// <summary>
    /// number runs from 1 to 3, so the build index is number + 1.
    /// </summary>
    static void Level(int number)
    {
        NewObject("Main Camera");
        NewObject("GameManager").AddComponent<MyGameManager>();
        GameObject sphere = NewObject("Sphere", null, 200, 440);
        sphere.AddComponent<Sphere>();
        sphere.AddComponent<Animator>();
        WithCollider(NewObject("Destination", null, 600, 170), 60, 20, true);
        WithCollider(NewObject("GameArea", null, 400, 300), 700, 400, true).AddComponent<GameArea>();
        // This AudioSource is not started, unlike the menu's music.
        NewObject("太空背景").AddComponent<AudioSource>();
        NewUi("PlayObjArea", null, 400, 300, 600, 300);
        NewUi("ChangeScenePanel", null, 400, 300, 0, 0).AddComponent<Animator>();
        GameObject reachDesUI = NewUi("ReachDesUI", null, 400, 300, 0, 0);
        reachDesUI.AddComponent<Animator>();
        // The label sits at its parent's position with zero size.
        NewLabel("Text", reachDesUI, "到达目的地").AddComponent<PlayText>();
        NewButton("ContinueButton", reachDesUI, 400, 250);
        // Deactivated during the build, so Wake skips it after the load and its scripts get no
        // Awake until it is shown.
        NewLabel("TipText", NewUi("Tip", null, 400, 300, 0, 0), "提示").SetActive(false);
        GameObject particles = NewObject("ParticleMove", null, 400, 300);
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<ParticleMove>();
        GameObject ui = NewUi("UI", null, 400, 300, 0, 0);
        GameObject gameScene = NewUi("GameScene", ui, 400, 300, 0, 0);
        NewLabel("LevelName", gameScene, "");
        NewLabel("Warn", gameScene, "").AddComponent<Animator>();
        string[] buttons = { "BeginButton", "BackButton", "ReplayButton", "ReturnMenuButton", "TipsButton", "SilenceButton" };
        for (int i = 0; i < buttons.Length; i++)
        {
            // Six buttons along the top at y 560, x from 100 to 600.
            NewButton(buttons[i], gameScene, 100 + 100 * i, 560);
        }
        string[] boxes = { "One", "Two", "Three" };
        for (int i = 0; i < boxes.Length; i++)
        {
            // Palette slots at x 100, 160 and 220, y 40. Each has a draggable item and a count
            // label starting at "x2"; the wormholes follow at 300 and 360.
            GameObject tool = NewUi(boxes[i] + "BoxTool", gameScene, 100 + 60 * i, 40, 0, 0);
            NewPaletteItem(boxes[i] + "Box", tool, 100 + 60 * i);
            NewLabel(boxes[i] + "BoxCount", tool, "x2");
        }
        NewPaletteItem("BlueWormhole", gameScene, 300).AddComponent<Animator>();
        NewPaletteItem("YellowWormhole", gameScene, 360).AddComponent<Animator>();
        NewButton("CloseTip", ui, 750, 500).SetActive(false);
        // Level 1 adds the Teach overlay. Level 2 adds the wormhole tutorial and two road markers,
        // the second turned 90 degrees. Level 3 places the obstacles.
        if (number == 1)
        {
            NewTeach("Teach", ui);
        }
        if (number == 2)
        {
            NewTeach("TeachWorm", ui);
            NewMarker(300, 300, 0);
            NewMarker(550, 250, 90);
        }
        if (number == 3)
        {
            // A pre-placed BoxThree, as wide as the prefab of that name but with SceneObj.
            GameObject boxThree = WithCollider(NewObject("BoxThree", null, 400, 220), 140, 20, false);
            boxThree.AddComponent<SceneObj>();
            boxThree.AddComponent<Animator>();
            WithCollider(NewObject("Stone", null, 250, 200), 60, 20, false).tag = "Stone";
            WithCollider(NewObject("RecordV", null, 330, 400), 40, 40, true);
            GameObject recordVelocity = WithCollider(NewObject("RecordVelocity", null, 250, 400), 40, 40, true);
            recordVelocity.tag = "RecordVelocity";
            recordVelocity.AddComponent<SphereSpeed>();
            MoveRoadTrigger roadTrigger = WithCollider(NewObject("RoadTrigger", null, 550, 150), 60, 60, true).AddComponent<MoveRoadTrigger>();
            // The trigger is given a solid 100 by 10 road to move, with its end point 4 above the
            // road's start.
            roadTrigger.moveRoad = WithCollider(NewObject("MoveRoad", null, 650, 200), 100, 10, false);
            roadTrigger.EndPosition = NewObject("EndPosition", null, 650, 204);
            WithCollider(NewObject("Up", null, 550, 450), 20, 20, false);
        }
    }

    static GameObject NewObject(string name, GameObject parent = null, float x = 0, float y = 0, bool ui = false)
    {
        // With no parent the object becomes a root. The position is set after creation, so it is
        // in world coordinates.
        GameObject obj = new GameObject(name, parent?.transform, ui);
        obj.transform.position = new Vector3(x, y);
        return obj;
    }

    static GameObject NewUi(string name, GameObject parent, float x, float y, float width, float height)
    {
        GameObject obj = NewObject(name, parent, x, y, true);
        ((RectTransform)obj.transform).sizeDelta = new Vector2(width, height);
        return obj;
    }

    static GameObject NewLabel(string name, GameObject parent, string text)
    {
        GameObject label = NewUi(name, parent, parent.transform.position.x, parent.transform.position.y, 0, 0);
        label.AddComponent<Text>().text = text;
        return label;
    }

    static GameObject NewButton(string name, GameObject parent, float x, float y)
    {
        // Every button is 80 by 30 with an Image, a Button and GameButton.
        GameObject button = NewUi(name, parent, x, y, 80, 30);
        button.AddComponent<Image>();
        button.AddComponent<Button>();
        button.AddComponent<GameButton>();
        return button;
    }

    static GameObject NewPaletteItem(string name, GameObject parent, float x)
    {
        // Palette items share y 40 and a 40 by 40 size; PlaceObject handles dragging them into
        // play.
        GameObject item = NewUi(name, parent, x, 40, 40, 40);
        item.AddComponent<Image>();
        item.AddComponent<PlaceObject>();
        return item;
    }

    static void NewTeach(string name, GameObject parent)
    {
        GameObject teach = NewUi(name, parent, 400, 300, 0, 0);
        teach.AddComponent<Image>();
        teach.AddComponent<Animator>();
    }

    static GameObject WithCollider(GameObject obj, float width, float height, bool trigger)
    {
        BoxCollider2D collider = obj.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = trigger;
        return obj;
    }

    static GameObject NewBox(string name, float width)
    {
        // Shared by every box and wormhole prefab: a solid collider 20 high, plus an Animator.
        GameObject box = WithCollider(NewObject(name), width, 20, false);
        box.AddComponent<Animator>();
        return box;
    }

    static GameObject NewMarker(float x, float y, float angle)
    {
        // Every marker is named "RoadWormhole", 40 by 10, tagged "WormholeRoad"; the angle is
        // degrees around z.
        GameObject marker = WithCollider(NewObject("RoadWormhole", null, x, y), 40, 10, false);
        marker.tag = "WormholeRoad";
        marker.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
        return marker;
    }
}
