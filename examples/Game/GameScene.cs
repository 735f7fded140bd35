// The host's scene: what Unity would load from the game's scene file and prefabs, built in code, with
// blank placeholders for the art. Every Inspector reference that the scripts read is set here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Every member is static; Build resets assets, styles and holder on each load, while clicks only
/// gains names.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Platforms and the ground get this layer, and the cube's canJumpMask is built from it, so
    /// changing it changes both.
    /// </summary>
    public const int FloorLayer = 8;
    /// <summary>
    /// Sections, the start line and the ground span this width; the hacker wave and exit span twice
    /// it.
    /// </summary>
    public const float ViewWidth = 5.665f;
    /// <summary>
    /// Prefabs by load path and clips by name; Load reads the level and start-line entries, and
    /// Clip adds sound entries the first time each is asked for.
    /// </summary>
    static readonly Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();
    static Transform holder;
    /// <summary>
    /// Five lists, one per colour style, of three sprites each; index 0 is the original style that
    /// the built objects use.
    /// </summary>
    static List<Sprite>[] styles;
    /// <summary>
    /// Method names wired through Wire; Tap treats a tap calling one of these as a click that needs
    /// a shown, switched-on button.
    /// </summary>
    static readonly HashSet<string> clicks = new HashSet<string>();
    // The touches a player has beside the buttons: the screen's and the shop list's.
    static readonly Dictionary<string, string[]> touches = new Dictionary<string, string[]>
    {
        { "MainCamera", new[] { "JumpCube", "LeftSpeedButtonDown", "LefttSpeedButtonUp", "RightSpeedButtonDown", "RightSpeedButtonUp", "StartTraining" } },
        { "Shop", new[] { "REC_ScrollRectChangeToIndex", "TestGetMoney" } },
    };
    // The windows that cover the screen and take every tap while they are shown; the gift page, while it lies on its black layer.
    static readonly string[] windows = { "ConfirmWindow(Clone)", "LoadingWindow(Clone)", "GiftPage(Clone)/BlackLayer" };

    /// <summary>Starts the game as Unity would: a fresh engine, its loaders, then scene 0.</summary>
    public static void Start()
    {
        // The engine is reset and given its loaders before LoadScene runs, so that loading scene 0
        // builds through Build; the level number is ignored.
        Engine.Reset();
        Engine.sceneLoader = level => Build();
        Engine.assetLoader = Load;
        Engine.LoadScene(0);
    }

    /// <summary>Runs frames at 60 a second.</summary>
    public static void Run(int frames)
    {
        // Each frame advances a fixed 1/60 s, so 120 frames are 2 seconds of game time.
        for (int i = 0; i < frames; i++) Engine.RunFrame(1f / 60f);
    }

    /// <summary>
    /// A player's tap on what is shown, after the scripts not yet started have started. A method that
    /// a button's click calls is reached only through that button, named itself or by the menu that
    /// holds it, while it is shown and switched on; any other tap is one of the touches above. While a
    /// window is open, a tap outside it is refused. Answers why a tap is refused, or null once it is
    /// delivered.
    /// </summary>
    public static string Tap(string path, string method, object value = null)
    {
        Engine.StartPending();
        GameObject target = GameObject.Find(path);
        // GameObject.Find returns only active objects, so a switched-off menu counts as not shown.
        if (target == null) return path + " is not shown";
        Transform pressed = target.transform;
        if (clicks.Contains(method))
        {
            // The button is searched for in the target and its active children by the method it
            // calls, which lets the path name a whole menu; the first match wins.
            Button button = Array.Find(target.GetComponentsInChildren<Button>(), b => b.onClickMethod == method);
            if (button == null) return "no button shown at " + path + " calls " + method;
            // enabled is the component's switch and interactable the UI one; either off refuses
            // the click.
            if (!button.enabled || !button.interactable) return button.name + " is turned off";
            // From here pressed is the button, used for the window check, and target is the object
            // whose scripts get the call, which can lie elsewhere: the sound buttons call the UI
            // controller.
            pressed = button.transform;
            target = button.onClickTarget.gameObject;
        }
        else if (!touches.ContainsKey(target.name) || Array.IndexOf(touches[target.name], method) < 0)
            return "no touch on " + path + " calls " + method;
        // Each open window is checked in turn, and the first that does not hold the pressed object
        // refuses the tap; with a confirm window open, a JumpCube touch on MainCamera answers
        // "ConfirmWindow(Clone) is open".
        foreach (string name in windows)
        {
            GameObject shown = GameObject.Find(name);
            // A window already marked for destruction is skipped, so one closing in this frame
            // blocks nothing.
            if (shown == null || Engine.Destroying(shown)) continue;
            // A found BlackLayer stands for its parent page, so taps on the page's own buttons
            // pass as lying inside it.
            Transform window = shown.name == "BlackLayer" ? shown.transform.parent : shown.transform;
            if (!pressed.IsChildOf(window)) return window.name + " is open";
        }
        // value goes as the single argument, and every script on the target that has the method
        // receives it.
        target.SendMessage(method, value);
        return null;
    }

    public static string Show()
    {
        CGameController gc = CGameController.Instance();
        PlayerData data = PersistentSingleton<CLogicController>.Instance.playerData;
        Vector3 p = gc.cube.transform.position;
        // The invariant culture keeps the decimal point a dot whatever the machine's locale, and
        // the cube's position is rounded to two places.
        return string.Format(CultureInfo.InvariantCulture, "state={0} score={1} coins={2} best={3} char={4} cube=({5:F2}, {6:F2}) helmet={7}",
            gc.state, gc.gameScore, data.coins, data.bestScore, data.selectedChar, p.x, p.y, gc.cube.helmetProtectionNum);
    }

    // Resources.Load: "lv/<name>" a level section, "cube/StartTut" a start line, any other path a sound.
    static UnityEngine.Object Load(string path, Type type)
    {
        // Every lv/ path except lv/flying gets the one shared section, so lv/3 and lv/7 load the
        // same object; the requested type is not used.
        if (path.StartsWith("lv/") || path == "cube/StartTut")
            return assets[path == "lv/flying" || path == "cube/StartTut" ? path : "lv"];
        return Clip(path);
    }

    static AudioClip Clip(string name)
    {
        // A clip is made once per name and then reused, so repeated loads of one sound return the
        // same object until Build clears the table.
        if (!assets.ContainsKey(name)) assets[name] = new AudioClip { name = name };
        return (AudioClip)assets[name];
    }

    static GameObject Obj(string name, Transform parent, float x, float y, params Type[] types)
    {
        // Components are added on creation; position and unit scale are set after parenting, so
        // they are local to the parent, or world values with a null parent.
        GameObject go = new GameObject(name, types);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.transform.localScale = Vector3.one;
        return go;
    }

    static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
    {
        // UI elements get a RectTransform before their component, as Unity UI components need one.
        return Obj(name, parent, x, y, typeof(RectTransform), typeof(T)).GetComponent<T>();
    }

    static Button Wire(Button button, MonoBehaviour target, string method)
    {
        button.onClickTarget = target;
        button.onClickMethod = method;
        // Registering the name here is what makes Tap treat it as a button click rather than a
        // touch.
        clicks.Add(method);
        return button;
    }

    static Transform Prefab(string name, params Type[] types) { return Obj(name, holder, 0, 0, types).transform; }

    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger, float offsetY = 0)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0, offsetY);
        box.isTrigger = trigger;
        return box;
    }

    static void Platform(Transform parent, float x, float y)
    {
        GameObject go = Obj("Platform", parent, x, y, typeof(CPlatform), typeof(SpriteRenderer));
        // The floor layer puts the platform inside the cube's canJumpMask.
        go.tag = "Floor";
        go.layer = FloorLayer;
        go.GetComponent<SpriteRenderer>().sprite = styles[0][1];
        Box(go, 2.4f, 0.3f, false);
    }

    static Transform Section(string name, float height)
    {
        Transform lv = Prefab(name);
        // The trigger box is raised by half its height, so it covers from the section's origin up
        // to its height: a 12-high section covers 0 to 12.
        Box(lv.gameObject, ViewWidth, height, true, height / 2);
        return lv;
    }

    // A level section: four platforms, the top one moving; beside the way up, a fork on the right
    // wall and a small stone on the left, which drops once the cube is above it.
    static Transform Level()
    {
        Transform lv = Section("lv", 12);
        // Platforms alternate between x -1 and 1 and rise 3 apart from 1.5, at heights 1.5, 4.5,
        // 7.5 and 10.5.
        for (int i = 0; i < 4; i++) Platform(lv, i % 2 == 0 ? -1 : 1, 1.5f + 3 * i);
        // Child 3 is the fourth and highest platform, since the section's box is a component and
        // not a child.
        lv.GetChild(3).gameObject.AddComponent<PathFollow>();
        Obj("Fork", lv, 2.5f, 3, typeof(PolygonCollider2D), typeof(CFork)).GetComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.2f, -0.4f), new Vector2(0.2f, 0.4f) };
        GameObject stone = Obj("SmallStone", lv, -2.4f, 9, typeof(Rigidbody2D), typeof(CSmallStonr), typeof(FollowRotation));
        // With no gravity the stone hangs at height 9 until its script lets it fall.
        stone.GetComponent<Rigidbody2D>().gravityScale = 0;
        Box(stone, 0.3f, 0.3f, false);
        return lv;
    }

    static Transform WithText(string name, string child)
    {
        Transform t = Prefab(name, typeof(RectTransform));
        // The text lies on a Canvas child, so it is found as Canvas/ plus the child's name.
        Add<Text>(child, Obj("Canvas", t, 0, 0, typeof(RectTransform)).transform);
        return t;
    }

    static Transform Trigger(string name, Type script, float size)
    {
        Transform t = Prefab(name, script, typeof(SpriteRenderer));
        // A square trigger whose side is size; the pickup scripts react when the Hero enters it.
        Box(t.gameObject, size, size, true);
        return t;
    }

    static Transform StartLine(Transform parent, float y)
    {
        CStartLine line = Obj("StartLine", parent, 0, y, typeof(CStartLine)).GetComponent<CStartLine>();
        Box(line.gameObject, ViewWidth, 0.2f, true);
        Obj("lope", line.transform, 0, 0, typeof(Animator));
        // These are the words that StartAnim hides when the line starts.
        line.hintWords = Obj("Hint", line.transform, 0, 1, typeof(RectTransform), typeof(CanvasGroup), typeof(Text)).transform;
        line.hintWords.GetComponent<Text>().text = "TAP TO JUMP";
        return line.transform;
    }

    static CCube Cube(Transform parent, float x, float y, Transform brokenHelmet)
    {
        GameObject go = Obj("Cube", parent, x, y, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(AudioSource), typeof(CCube));
        // Every pickup and the hacker wave and exit test this tag, and the controller's Awake
        // finds the cube by it.
        go.tag = "Hero";
        go.GetComponent<Rigidbody2D>().gravityScale = 2;
        CCube cube = go.GetComponent<CCube>();
        // 1 << 8 is 256, the mask bit of the layer given to platforms and the ground.
        cube.canJumpMask = 1 << FloorLayer;
        cube.myBody = Obj("Body", go.transform, 0, 0, typeof(SkeletonAnimation)).transform;
        cube.myBody.GetComponent<SkeletonAnimation>().slotNames = new[] { "character_eye" };
        cube.cubeShadow = Obj("Shadow", go.transform, 0, -0.2f, typeof(SpriteRenderer)).transform;
        cube.flyTransform = Obj("Fly", go.transform, 0, -0.5f).transform;
        cube.helmet = Obj("Helmet", go.transform, 0, 0.5f, typeof(SpriteRenderer)).transform;
        cube.hitParticle = Add<ParticleSystem>("Hit", go.transform);
        cube.smokeParticle = Add<ParticleSystem>("Smoke", go.transform);
        cube.smokeParticle.gameObject.SetActive(false);
        cube.brokenHelmetPrefab = brokenHelmet;
        // The 0.6 scale shrinks the children with the cube, so the helmet's 0.5 offset becomes 0.3
        // in world units.
        go.transform.localScale = new Vector3(0.6f, 0.6f, 1);
        return cube;
    }

    static void Build()
    {
        // Clearing drops the prefabs and clips of an earlier build, so each load gets fresh ones.
        assets.Clear();
        styles = new List<Sprite>[5];
        string[] styleNames = { "original", "blue", "green", "grey", "purple" };
        for (int s = 0; s < styles.Length; s++)
        {
            styles[s] = new List<Sprite>();
            // Sprite names are the style name plus an index, blue0 to blue2 for instance.
            for (int i = 0; i < 3; i++) styles[s].Add(new Sprite { name = styleNames[s] + i });
        }

        // Prefabs are assets: kept under an inactive holder, where they take part in nothing.
        holder = new GameObject("Prefabs").transform;
        holder.gameObject.SetActive(false);
        assets["lv"] = Level().gameObject;
        assets["lv/flying"] = Section("flying", 6).gameObject;
        // This start line is the prefab, made at y 0 under the holder; the scene's own line is a
        // separate object at 4.5.
        assets["cube/StartTut"] = StartLine(holder, 0).gameObject;
        // One blank prefab fills every effect slot, the stone's bomb and the shop's coin prefabs.
        Transform blank = Prefab("Effect");
        Transform broken = Prefab("BrokenHelmet", typeof(Rigidbody2D));
        Obj("Piece", broken, 0, 0, typeof(CCubeBody));
        Transform background = Prefab("Background", typeof(CBackgrounder));
        Obj("Wall", background, 0, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = styles[0][0];
        ROSpriteHelper lamp = Obj("Lamp", background, 2, 3, typeof(SpriteRenderer), typeof(ROSpriteHelper)).GetComponent<ROSpriteHelper>();
        // The lamp cycles between the original style's sprite 2 and a lit sprite, and its renderer
        // starts on the first, as StartReplace would set it.
        lamp.sprites = new List<Sprite> { styles[0][2], new Sprite { name = "lamp-lit" } };
        lamp.GetComponent<SpriteRenderer>().sprite = styles[0][2];

        Transform stone = Prefab("Stone", typeof(CStoneScript));
        stone.GetComponent<CStoneScript>().bombPrefab = blank;
        Box(stone.gameObject, 0.5f, 0.5f, false);
        Obj("Smoke", stone, 0, 0, typeof(ParticleSystem));
        Transform waterpoll = Prefab("WaterPole", typeof(CSpriteGroup));
        Obj("Water", waterpoll, 0, 0, typeof(SpriteRenderer));

        CHackerModeControl hacker = Prefab("HackerMode", typeof(CHackerModeControl)).GetComponent<CHackerModeControl>();
        // In a hacker level copy the start point sits 14 up and the wave 24 up, so at speed 1 the
        // wave covers that 10-unit gap in 10 s, or about 14.3 s at the slower 0.7.
        hacker.startPoint = Obj("StartPoint", hacker.transform, 0, 14).transform;
        hacker.deadWave = Obj("Wave", hacker.transform, 0, 24, typeof(CHackerWave)).transform;
        Box(hacker.deadWave.gameObject, 2 * ViewWidth, 2, true);
        hacker.level = Obj("Level", hacker.transform, 0, 0).transform;
        // Five platforms step down under the start point at heights 12, 9, 6, 3 and 0, with the
        // exit hole at -3.
        for (int i = 0; i < 5; i++) Platform(hacker.level, 0, 12 - 3 * i);
        hacker.codeText = Add<Text>("Code", hacker.transform);
        hacker.codeText.text = "while (true) { escape(); }";
        Box(Obj("ExitHole", hacker.transform, 0, -3, typeof(CHackerExitHole)), 2 * ViewWidth, 1, true);

        CRewardWindow reward = Prefab("RewardWindow", typeof(RectTransform), typeof(CRewardWindow)).GetComponent<CRewardWindow>();
        reward.rewardTitle = Add<Text>("Title", reward.transform);
        reward.rewardAmount = Add<Text>("Amount", reward.transform);
        reward.rewardBaseAmount = Add<Text>("Base", reward.transform);
        reward.rewardCoins = Obj("Coins", reward.transform, 0, -40, typeof(RectTransform)).transform;
        CGiftPage gift = Prefab("GiftPage", typeof(RectTransform), typeof(CGiftPage)).GetComponent<CGiftPage>();
        Add<Image>("BlackLayer", gift.transform);
        gift.gift = Wire(Add<Button>("Gift", gift.transform), gift, "GiftTapped").transform;
        gift.closeButton = Obj("Close", gift.transform, 0, -300, typeof(RectTransform), typeof(Image), typeof(Button)).transform;
        gift.closeButton.gameObject.SetActive(false);
        gift.getCoinsText = Add<Text>("GetCoins", gift.transform).transform;
        gift.RewardPagePrefab = reward.transform;
        gift.coinsPrefab = Prefab("FlyingCoin", typeof(RectTransform), typeof(Image));

        // The scene.
        GameObject game = Obj("Game", null, 0, 0);
        Transform sceneObjects = Obj("SceneObjects", game.transform, 0, 0).transform;
        Obj("Levels", sceneObjects, 0, 0);
        Transform backgrounds = Obj("Background", sceneObjects, 0, 0).transform;
        ((Transform)UnityEngine.Object.Instantiate(background, Vector3.zero, Quaternion.identity)).SetParent(backgrounds);
        // The cube waits on the ground, below the start line and clear of the line's opening punch;
        // its first jump takes it into the line.
        Transform startLine = StartLine(sceneObjects, 4.5f);
        // The ground's top is at 0.7, 0.55 plus half its 0.3 height, just under the cube's start
        // at 1.
        GameObject ground = Obj("Ground", sceneObjects, 0, 0.55f);
        ground.layer = FloorLayer;
        Box(ground, ViewWidth, 0.3f, false);
        // A null parent makes the cube a root object.
        CCube cube = Cube(null, 0, 1, broken);

        // The timer's GenerateStone message goes to every script on the camera, which carries the
        // game controller, every 3 to 6 s with the timer's default range.
        GameObject camera = Obj("MainCamera", null, 0, 2.5f, typeof(Camera), typeof(AudioSource), typeof(BlurOptimized), typeof(ROCallTimer), typeof(CCamFollow), typeof(CGameController));
        camera.tag = "MainCamera";
        // Set again as a world position to put z at -10, in front of the scene at z 0, since Obj
        // set z to 0.
        camera.transform.position = new Vector3(0, 2.5f, -10);
        camera.GetComponent<ROCallTimer>().methodName = "GenerateStone";
        // CCamFollow keeps the 1.5 gap it finds at Start between the camera at 2.5 and the cube at
        // 1.
        camera.GetComponent<CCamFollow>().target = cube.transform;

        CDeadFollow wave = Obj("DeadWave", null, 0, -12, typeof(CDeadFollow)).GetComponent<CDeadFollow>();
        // Unlike the hacker wave, this box is solid, not a trigger.
        Box(wave.gameObject, 2 * ViewWidth, 4, false);

        CTrainIntroScript training = Obj("Training", null, 0, 0, typeof(RectTransform), typeof(CTrainIntroScript)).GetComponent<CTrainIntroScript>();
        training.trainText = Add<Text>("TrainText", training.transform);
        training.title1 = Add<Text>("Title1", training.transform);
        training.title2 = Add<Text>("Title2", training.transform);
        training.greatTextTransform = Add<Text>("Great", training.transform).transform;
        training.electricPar = Add<ParticleSystem>("Electric", training.transform);
        training.jumpPar = Add<ParticleSystem>("JumpParticles", training.transform);
        training.gameObject.SetActive(false);

        // Both helpers set their static instance in Awake, so getInstance returns them only once
        // this object has woken.
        GameObject helpers = Obj("Helpers", null, 0, 0, typeof(ROHelper), typeof(ROWindowsHelper));
        ROHelper helper = helpers.GetComponent<ROHelper>();
        helper.guiLayerCamera = Obj("GUICamera", helpers.transform, 0, 0, typeof(Camera)).GetComponent<Camera>();
        helper.p_uifont_cn = new Font { name = "uifont_cn" };
        ROWindowsHelper windows = helpers.GetComponent<ROWindowsHelper>();
        windows.loadingWindowPrefab = Prefab("LoadingWindow", typeof(RectTransform), typeof(Image));
        Add<Text>("Text", windows.loadingWindowPrefab);
        windows.confirmWindowPrefab = Prefab("ConfirmWindow", typeof(RectTransform), typeof(Image));
        Add<Text>("Title", windows.confirmWindowPrefab);
        Add<Text>("Message", windows.confirmWindowPrefab);
        Wire(Add<Button>("OK", windows.confirmWindowPrefab, 0, -100), windows, "ConfirmButtonTapped");

        GameObject ui = Obj("UI", null, 0, 0, typeof(RectTransform), typeof(CAudioManager), typeof(CUIController));
        CAudioManager clips = ui.GetComponent<CAudioManager>();
        // Each AudioClip field gets a clip named after the field, getHelmet for instance, the same
        // object that Load returns for that name.
        foreach (FieldInfo f in typeof(CAudioManager).GetFields()) if (f.FieldType == typeof(AudioClip)) f.SetValue(clips, Clip(f.Name));
        CUIController uic = ui.GetComponent<CUIController>();
        // Named CoinCount so that UpdateCoinCountText finds it through GameObject.Find.
        Add<Text>("CoinCount", ui.transform, -400, 900);
        Add<Image>("up", ui.transform).gameObject.SetActive(false);
        // GameButtons is the one entry that HideGameOtherUIs switches off.
        uic.gameOtherUIs.Add(Obj("GameButtons", ui.transform, 0, -800, typeof(RectTransform)).transform);
        uic.giftPagePrefab = gift.transform;
        uic.relifeMenu = Obj("RelifeMenu", ui.transform, 0, 0, typeof(RectTransform)).transform;
        uic.relifePriceText = Add<Text>("Price", uic.relifeMenu);
        Wire(Add<Button>("Relife", uic.relifeMenu, 0, -200), uic, "RelifeButtonTapped");
        Wire(Add<Button>("GiveUp", uic.relifeMenu, 0, -400), uic, "GiveUpButtonTapped");
        uic.relifeMenu.gameObject.SetActive(false);

        CGameOverMenu over = Obj("GameOverMenu", ui.transform, 0, 0, typeof(RectTransform), typeof(CGameOverMenu)).GetComponent<CGameOverMenu>();
        over.scoreText = Add<tk2dTextMesh>("Score", over.transform);
        over.bestText = Add<Text>("Best", over.transform);
        over.coinText = Add<Text>("Coins", over.transform);
        over.gameoverLabel = Add<Image>("Label", over.transform);
        over.newRecImages = new[] { new Sprite { name = "newRecord0" }, new Sprite { name = "newRecord1" } };
        over.cn_newRecImages = new[] { new Sprite { name = "newRecordCn0" }, new Sprite { name = "newRecordCn1" } };
        Obj("Base", over.transform, 0, 200, typeof(RectTransform));
        Obj("GiftButtonLayer", over.transform, 0, -600, typeof(RectTransform));
        // Replay is wired to the UI controller and not the menu, so the tap's message goes to the
        // UI object.
        Wire(Add<Button>("Replay", over.transform, 0, -400), uic, "ReplayButtonTapped");
        over.gameObject.SetActive(false);
        uic.gameOverMenu = over;

        CGiftButtonScript giftButton = Obj("GiftButton", ui.transform, 400, 900, typeof(RectTransform), typeof(CGiftButtonScript)).GetComponent<CGiftButtonScript>();
        giftButton.giftButton = Wire(Add<Button>("Gift", giftButton.transform), giftButton, "GiftButtonTapped");
        giftButton.giftButtonCountDown = Add<Button>("CountDown", giftButton.transform);
        giftButton.countDownText = Add<Text>("Text", giftButton.giftButtonCountDown.transform);

        CEfxPanel efx = Obj("EfxPanel", ui.transform, 0, 700, typeof(RectTransform), typeof(CEfxPanel)).GetComponent<CEfxPanel>();
        efx.soundOn = new Sprite { name = "soundOn" };
        efx.soundOff = new Sprite { name = "soundOff" };
        efx.musicOn = new Sprite { name = "musicOn" };
        efx.musicOff = new Sprite { name = "musicOff" };
        Wire(Obj("MusicButton", efx.transform, -50, 0, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>(), uic, "MusicButtonTapped");
        Wire(Obj("SoundButton", efx.transform, 50, 0, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>(), uic, "SoundButtonTapped");

        CShopPage shop = Obj("Shop", ui.transform, 0, 0, typeof(RectTransform), typeof(CShopPage)).GetComponent<CShopPage>();
        shop.mainPanel = Obj("MainPanel", shop.transform, 0, 0, typeof(RectTransform)).transform;
        shop.confirmBuyButton = Wire(Add<Button>("BuyButton", shop.mainPanel, 0, -300), shop, "BuyButtonTapped");
        shop.buyButtonText = Add<Text>("Text", shop.confirmBuyButton.transform, 20, 0);
        shop.buyButtonText.gameObject.AddComponent<MeshRenderer>().localBounds = new Bounds(Vector3.zero, new Vector3(100, 40, 0));
        shop.buyButtonIconImage = Add<Image>("Icon", shop.buyButtonText.transform, -60, 0);
        shop.buyButtonIconImage.gameObject.AddComponent<CShopCoinPositionFixer>();
        shop.goLeft = Add<Button>("GoLeft", shop.mainPanel, -300, 0);
        shop.goRight = Add<Button>("GoRight", shop.mainPanel, 300, 0);
        shop.scrollRect = Add<ScrollRect>("Scroll", shop.mainPanel);
        shop.scrollRect.content = (RectTransform)Obj("Content", shop.scrollRect.transform, 0, 0, typeof(RectTransform)).transform;
        // One card per character name, 200 apart along x: card 2 sits at 400.
        for (int i = 0; i < CShopPage.charNames.Length; i++) Add<Image>("Card" + i, shop.scrollRect.content, 200 * i, 0);
        shop.noadsTransform = Wire(Add<Button>("NoAds", shop.mainPanel, -200, -500), shop, "NoAdsButtonTapped").transform;
        shop.restoreTransform = Wire(Add<Button>("Restore", shop.mainPanel, 200, -500), shop, "RestoreButtonTapped").transform;
        shop.noadsDoneTransform = Add<Image>("NoAdsDone", shop.mainPanel, -200, -500).transform;
        shop.name = Add<Text>("Name", shop.mainPanel, 0, 300);
        shop.coins1000Text = Add<Text>("Coins1000", shop.mainPanel, -200, -600);
        shop.coins2500Text = Add<Text>("Coins2500", shop.mainPanel, 0, -600);
        shop.coins5000Text = Add<Text>("Coins5000", shop.mainPanel, 200, -600);
        foreach (Text coins in new[] { shop.coins1000Text, shop.coins2500Text, shop.coins5000Text })
            Wire(coins.gameObject.AddComponent<Button>(), shop, coins.name + "ButtonTapped");
        shop.noadsText = Add<Text>("NoAdsText", shop.noadsTransform);
        shop.coinImagePrefab = blank;
        shop.buyCoinEffectPrefab = blank;

        CGameController gc = camera.GetComponent<CGameController>();
        // A second cube lies under the inactive holder; the tag search finds only active objects,
        // so the controller's Awake gets the scene's cube.
        gc.cubePrefab = Cube(holder, 0, 0, broken).gameObject;
        gc.cam = camera.GetComponent<Camera>();
        gc.deadFollow = wave;
        gc.deadLightPrefab = Prefab("DeadLight", typeof(CDeadLight));
        gc.backgroundPrefab = background;
        gc.trainingTransform = training;
        gc.startLine = startLine;
        gc.uic = uic;
        // The chained assignment gives all four slots the same blank prefab.
        gc.hugeJumpParPrefab = gc.jumpEffectPrefab = gc.landEffectPrefab = gc.secondJumpEffectPrefab = blank;
        gc.coinEatPrefab = gc.bounderTransformPrefab = gc.cubeDeadEffectPrefab = blank;
        // With one stone prefab, any pick from stonePrefabs is that stone.
        gc.stonePrefabs = new[] { stone };
        gc.stoneAlertPrefab = Prefab("StoneAlert", typeof(SpriteRenderer));
        gc.waterpollPrefab = waterpoll;
        gc.hackerModePrefab = hacker.transform;
        // Trigger sides are 0.5 for the coin, 1 for the blackhole and 0.8 for the helmet and
        // rocket.
        gc.coinPrefab = Trigger("Coin", typeof(CCoinItem), 0.5f);
        gc.blackholePrefab = Trigger("Blackhole", typeof(CBlackholeItem), 1);
        gc.helmetPrefab = Trigger("HelmetItem", typeof(CHelmetItem), 0.8f);
        gc.rocketPrefab = Trigger("Rocket", typeof(CFlyHole), 0.8f);
        gc.musicSource = camera.GetComponent<AudioSource>();
        // The style lists go in index order: original, blue, green, grey, purple.
        gc.originalSprites = styles[0];
        gc.blueSprites = styles[1];
        gc.greenSprites = styles[2];
        gc.greySprites = styles[3];
        gc.purpleSprites = styles[4];
        gc.blockWordPrefab = WithText("BlockWord", "Text");
        gc.coinScalePrefab = WithText("CoinScale", "Text");
    }
}
