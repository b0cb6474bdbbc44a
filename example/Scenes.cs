// The game's two scenes and its prefabs, built in code as the editor holds them.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the title scene, the main scene and six prefabs as GameObject trees in code, and hands
/// the builder methods to Host under scene names and resource paths. MainScene creates the
/// managers, then calls BuildSide once per orientation to make a landscape and a portrait canvas,
/// and copies the references each Side collects into the managers' fields. Buttons and event
/// triggers are wired with persistent listeners that name a target and a method string, so each
/// string must match a method on its target exactly. Names matter too: Player finds objects by
/// name, and buttons on the portrait canvas carry a P suffix to keep them apart.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Carries the references BuildSide creates for one orientation, so MainScene can hand the
    /// landscape and portrait copies to the matching manager fields.
    /// </summary>
    class Side
    {
        /// <summary>
        /// Panels that start hidden are stored here so the managers can show them later.
        /// </summary>
        public GameObject canvas, menu, options, boosts, leaderboard, box, restore, activity, boostAnimation, tooltip;
        public Image sound, timer, boxImage, icon;
        public Button boostButton;
        public Text boxTitle, boxText;
        public Animator glow;
        public LoadingScreen loading;
        public RectTransform panels, banner, content, wallPanel, wall, particles;
        public Transform table;
        public PanelTutorialController tutorial;
    }

    public static void Register()
    {
        // Builder methods are passed, not built objects; "title" is registered before "main".
        Host.AddScene("title", TitleScene);
        Host.AddScene("main", MainScene);
        Host.AddPrefab("Prefabs/SocialNetwork", SocialNetworkPrefab);
        // The particle prefab is a single enabled Image with no parent.
        Host.AddPrefab("Prefabs/FollowerMovingParticle", () => Img("FollowerMovingParticle", null).gameObject);
        Host.AddPrefab("Prefabs/Post", PostPrefab);
        // A separator is a 600x10 wall element that also carries BarSeparatorMove.
        Host.AddPrefab("Prefabs/BarSeparator", () => Element(Img("BarSeparator", null), 10).gameObject.AddComponent<BarSeparatorMove>().gameObject);
        Host.AddPrefab("Prefabs/Acumulador", AcumuladorPrefab);
        Host.AddPrefab("Prefabs/RankingElement", RankingPrefab);
    }

    static void TitleScene()
    {
        // The title camera's AudioListener is handed to MainTitleControl as its audio.
        AudioListener listener = Go("MainCamera", null, typeof(Camera), typeof(AudioListener)).GetComponent<AudioListener>();
        Go("PlayerInfo", null, typeof(PlayerInfo));
        SoundManager sound = Add<SoundManager>("SoundManager", null);
        sound.source = sound.gameObject.AddComponent<AudioSource>();
        // The three clips are empty AudioClips that carry only a name.
        sound.click = new AudioClip { name = "click" };
        sound.buy = new AudioClip { name = "buy" };
        sound.upgrade = new AudioClip { name = "upgrade" };
        Go("QualityControl", null, typeof(QualityControl));
        Go("EventSystem", null, typeof(EventSystem));
        MainTitleControl title = Add<MainTitleControl>("MainTitleControl", null);
        title.audio = listener;
        Transform canvas = NewCanvas("Canvas");
        // The title text gets letter spacing of 12.
        Txt("Title", canvas, "Trending Pharaoh").gameObject.AddComponent<LetterSpacing>().spacing = 12f;
        // Both buttons call ButtonAction, with 0 for Boy and 1 for Girl.
        title.button1 = Btn("Boy", canvas, title, "ButtonAction", 0, "Boy").gameObject;
        title.button2 = Btn("Girl", canvas, title, "ButtonAction", 1, "Girl").gameObject;
        // The name panel starts inactive, so its label, field and Confirm button are neither
        // listed nor findable until it is shown.
        title.inputField = Hidden(Go("InputField", canvas, typeof(Image)));
        Txt("NameLabel", title.inputField.transform, "What is your name?");
        title.nameField = Txt("NameField", title.inputField.transform);
        // Confirm calls EndEdit with no argument.
        Btn("Confirm", title.inputField.transform, title, "EndEdit", null, "OK");
        title.panelLoading = Loading(canvas);
    }

    static void MainScene()
    {
        GameManager gm = Add<GameManager>("GameManager", null);
        gm.gameObject.AddComponent<AudioListener>();
        ShopsAndMenus shops = Add<ShopsAndMenus>("ShopsAndMenus", null);
        Purchaser purchaser = shops.purchaser = Add<Purchaser>("Purchaser", null);
        AdManager ads = Add<AdManager>("AdManager", null);
        Go("FacebookManager", null, typeof(FacebookManager));
        Go("TwitterPost", null, typeof(TwitterPost));
        Go("BoostersManager", null, typeof(BoostersManager));
        Go("BoostersReader", null, typeof(BoostersReader));
        Go("SaveGameManager", null, typeof(SaveGameManager));
        Go("AnalyticsController", null, typeof(AnalyticsController));
        WallWriter wall = Add<WallWriter>("WallWriter", null);
        wall.idiograms = Sprites("Idiogram", 32);
        WallWriterPortrait wallPortrait = Add<WallWriterPortrait>("WallWriterPortrait", null);
        TutorialManager tutorial = Add<TutorialManager>("TutorialManager", null);
        LeaderboardManager leaderboard = Add<LeaderboardManager>("LeaderboardManager", null);
        BankButtons bank = Add<BankButtons>("BankButtons", null);
        // Every public Sprite field on BankButtons gets a Sprite named after that field, so a new
        // Sprite field is filled without further code.
        foreach (var f in typeof(BankButtons).GetFields().Where(f => f.FieldType == typeof(Sprite)))
        {
            f.SetValue(bank, new Sprite { name = f.Name });
        }
        ButtonEvents events = Add<ButtonEvents>("ButtonEvents", null);
        QuiController quit = Add<QuiController>("QuiController", null);
        Go("EventSystem", null, typeof(EventSystem));

        gm.cameraLandscape = Add<Camera>("CameraLandscape", null);
        gm.cameraPortrait = Add<Camera>("CameraPortrait", null);
        gm.mirror = gm.cameraPortrait.gameObject.AddComponent<CameraMirror>();
        events.renderPostCamera = Add<Camera>("RenderPostCamera", null);
        // The photo camera starts inactive; it renders into a 1200x1200 texture with a 24-bit
        // depth buffer.
        Hidden(events.renderPostCamera.gameObject);
        events.renderTexture = new RenderTexture(1200, 1200, 24);
        events.rootPhoto = Go("PhotoRoot", null).transform;

        // Landscape is built first, then portrait. Apart from the P-suffixed buttons, names such
        // as "Menu" or "PlayerName" exist on both canvases, so Find needs ":1" to reach the second
        // only when both canvases are on screen at once.
        Side l = BuildSide(false, shops, events, quit, leaderboard);
        Side p = BuildSide(true, shops, events, quit, leaderboard);
        // Each orientation gets only its own layout helpers. On landscape the network content sits
        // against the left border and the wall panel against the right, each 5% in. On portrait
        // the wall panel goes up and the content down.
        l.panels.gameObject.AddComponent<SizeLandscapePanels>();
        CanvasLayoutResize resize = l.content.gameObject.AddComponent<CanvasLayoutResize>();
        resize.border = Border.Left;
        resize.distancePercentage = 0.05f;
        resize.mainPanel = (RectTransform)l.canvas.transform;
        resize.banner = l.banner;
        CanvasWithCotroller side = l.wallPanel.gameObject.AddComponent<CanvasWithCotroller>();
        side.border = Border.Right;
        side.distancePercentage = 0.05f;
        side.mainPanel = (RectTransform)l.canvas.transform;
        SizePortraitPanels sizes = p.panels.gameObject.AddComponent<SizePortraitPanels>();
        sizes.panelUp = p.wallPanel;
        sizes.panelDown = p.content;
        // The landscape banner's name label gets letter spacing of 8.
        l.banner.GetComponent<BannerController>().nameLabel.gameObject.AddComponent<LetterSpacing>().spacing = 8f;

        gm.canvasLandscape = l.canvas;
        gm.canvasPortrait = p.canvas;
        gm.panelSocialNetworks = l.content.gameObject;
        gm.landscapeContentRoot = l.content;
        gm.portraitContentRoot = p.content;
        gm.panelTooltip = l.tooltip;
        gm.panelTooltipPortrait = p.tooltip;
        // The shared icon and glow fields start out as the landscape ones.
        gm.followersIcon = gm.followersIconLandscape = l.icon;
        gm.followersIconPortrait = p.icon;
        gm.GlowAnimator = gm.GlowAnimatorLandscape = l.glow;
        gm.GlowAnimatorPortrait = p.glow;
        gm.panelLoadingLandscape = l.loading;
        gm.panelLoadingPortrait = p.loading;
        gm.rootFollowersParticleL = l.particles;
        gm.rootFollowersParticleP = p.particles;

        // On ShopsAndMenus, fields without a suffix take the portrait objects, and fields ending
        // in Landscape or L take the landscape ones.
        shops.menuObj = p.menu;
        shops.optionsObj = p.options;
        shops.boostObj = p.boosts;
        shops.menuObjLandscape = l.menu;
        shops.optionsObjLandscape = l.options;
        shops.boostObjLandscape = l.boosts;
        shops.leaderboardsObjPortrait = p.leaderboard;
        shops.leaderboardsObjLandscape = l.leaderboard;
        shops.soundButton = p.sound;
        shops.soundButtonLandscape = l.sound;
        shops.soundOn = new Sprite { name = "SoundOn" };
        shops.soundOff = new Sprite { name = "SoundOff" };
        shops.buttonBoostPortrait = p.boostButton;
        shops.buttonBoostLandscape = l.boostButton;
        shops.buttonTimerPortrait = p.timer;
        shops.buttonTimerLandscape = l.timer;
        shops.animationBoostP = p.boostAnimation;
        shops.animationBoostL = l.boostAnimation;
        shops.boxBoostP = p.box;
        shops.boxBoostL = l.box;
        shops.textBoxBoostP = p.boxTitle;
        shops.textBoxBoostL = l.boxTitle;
        shops.textBoxBoostDescriptionP = p.boxText;
        shops.textBoxBoostDescriptionL = l.boxText;
        shops.imageBoxBoostP = p.boxImage;
        shops.imageBoxBoostL = l.boxImage;
        shops.boostSprites = Sprites("Boost", 6);
        shops.restoreWindowP = p.restore;
        shops.restoreWindowL = l.restore;
        // Each orientation has one activity panel, shared by ShopsAndMenus, Purchaser and
        // AdManager.
        shops.PanelActivityP = purchaser.PanelActivityP = ads.PanelActivityP = p.activity;
        shops.PanelActivityL = purchaser.PanelActivityL = ads.PanelActivityL = l.activity;
        wall.wall = l.wall;
        wallPortrait.wall = p.wall;
        tutorial.panel = l.tutorial;
        tutorial.panelPortrait = p.tutorial;
        leaderboard.tableLandscape = l.table;
        leaderboard.tablePortrait = p.table;

        // The overlay canvas sits outside both sides. Its quit popup starts hidden; Yes calls
        // CloseProgram, and No calls OpenWindows, the same method the side's QuitButton calls.
        Transform overlay = NewCanvas("CanvasOverlay");
        quit.popup = Hidden(Go("QuitPopup", overlay, typeof(Image)));
        Txt("QuitText", quit.popup.transform, "Quit Trending Pharaoh?");
        Btn("QuitYes", quit.popup.transform, quit, "CloseProgram", null, "Yes");
        Btn("QuitNo", quit.popup.transform, quit, "OpenWindows", null, "No");
        Go("PayMenu", overlay, typeof(Facebook.Unity.Example.Pay));
    }

    // One orientation's canvas; the player's buttons on the portrait one end in "P".
    static Side BuildSide(bool portrait, ShopsAndMenus shops, ButtonEvents events, QuiController quit, LeaderboardManager leaderboard)
    {
        // The suffix goes only on button names, so the Player can tell each side's buttons apart
        // without an index.
        string p = portrait ? "P" : "";
        Side s = new Side();
        Transform c = NewCanvas(portrait ? "CanvasPortrait" : "CanvasLandscape");
        s.canvas = c.gameObject;
        s.panels = Stretch(Go("Panels", c));
        BannerController banner = Add<BannerController>("Banner", s.panels);
        // Anchored across the top edge with width 0 and height 150, the banner spans the full
        // width and stays 150 tall.
        s.banner = Rect(banner, 0, 150, new Vector2(0, 1), Vector2.one);
        banner.nameLabel = Txt("PlayerName", banner.transform);
        banner.followerLabel = Txt("Followers", banner.transform);
        s.icon = Img("FollowersIcon", banner.transform);
        s.glow = Add<Animator>("Glow", banner.transform);
        GridLayoutGroup grid = Add<GridLayoutGroup>("Networks", s.panels);
        // The 400x150 cell size matches the size of the SocialNetwork prefab.
        grid.cellSize = new Vector2(400, 150);
        // On portrait the grid is a 1000-tall strip along the bottom at full width. On landscape
        // it fills the left 60% and is 150 shorter than the panels, which is the banner's height.
        s.content = portrait ? Rect(grid, 0, 1000, Vector2.zero, new Vector2(1, 0)) : Rect(grid, 0, -150, Vector2.zero, new Vector2(0.6f, 1));
        // On portrait the wall panel fills the top half. On landscape it fills the right 40% and
        // is likewise 150 shorter.
        s.wallPanel = portrait ? Rect(Img("WallPanel", s.panels), 0, 0, new Vector2(0, 0.5f), Vector2.one) : Rect(Img("WallPanel", s.panels), 0, -150, new Vector2(0.6f, 0), Vector2.one);
        MoveBackground background = Add<MoveBackground>("WallBackground", s.wallPanel);
        background.gameObject.AddComponent<Image>();
        Rect(background, 600, 400);
        // The background is 600x400 and its top value is 400.
        background.top = 400;
        // The wall is 600 wide and zero tall, anchored at the bottom centre of its panel.
        s.wall = Rect(Go("Wall", s.wallPanel).transform, 600, 0, new Vector2(0.5f, 0), new Vector2(0.5f, 0));

        TooltipScript tooltip = Add<TooltipScript>("Tooltip", c);
        s.tooltip = Hidden(tooltip.gameObject);
        // The tooltip starts inactive with alpha 0, so TooltipScript's first fade in starts from
        // transparent.
        tooltip.gameObject.AddComponent<CanvasGroup>().alpha = 0f;
        tooltip.HeadText = Txt("TooltipHead", tooltip.transform);
        tooltip.BodyText = Txt("TooltipBody", tooltip.transform);
        // Its buy button calls BuyPremium on the same TooltipScript.
        tooltip.buyButton = Btn("TooltipBuy" + p, tooltip.transform, tooltip, "BuyPremium", null, "Buy premium upgrade").gameObject;

        s.tutorial = Add<PanelTutorialController>("Tutorial", c);
        // The whole tutorial panel is one button that calls Click on its controller; it starts
        // inactive and transparent.
        s.tutorial.panel = Hidden(Btn("TutorialPanel" + p, s.tutorial.transform, s.tutorial, "Click").gameObject);
        s.tutorial.panel.AddComponent<CanvasGroup>().alpha = 0f;
        s.tutorial.text = Txt("TutorialText", s.tutorial.panel.transform);

        Btn("OptionsButton" + p, c, shops, "OpenOptions", null, "Options");
        s.boostButton = Btn("BoostButton" + p, c, shops, "OpenBoost", null, "Boosts");
        s.timer = Img("BoostTimer", s.boostButton.transform);
        // The boost timer starts empty, and the boost animation below it starts hidden.
        s.timer.fillAmount = 0f;
        s.boostAnimation = Hidden(Go("BoostAnimation", s.boostButton.transform, typeof(Image)));
        Btn("ShareFacebook" + p, c, events, "PostFacebook", null, "Share");
        Btn("ShareTwitter" + p, c, events, "PostTwitter", null, "Tweet");
        Btn("QuitButton" + p, c, quit, "OpenWindows", null, "Quit");

        s.menu = Hidden(Go("Menu", c, typeof(Image)));
        // Options and Boosts sit inside the hidden Menu, so each is on screen only once both it
        // and Menu are active.
        s.options = Hidden(Go("Options", s.menu.transform));
        Transform o = s.options.transform;
        // The sound button's Image goes to ShopsAndMenus, which also holds the SoundOn and
        // SoundOff sprites.
        s.sound = Btn("SoundButton" + p, o, shops, "AudioButton", null, "Sound On").GetComponent<Image>();
        Btn("FriendsButton" + p, o, shops, "FriendsLeaderboards", null, "Friends");
        Btn("LeaderboardsButton" + p, o, shops, "Leaderboards", null, "Leaderboards");
        Btn("RestoreButton" + p, o, shops, "RestorePurchases", null, "Restore purchases");
        Btn("CloseOptions" + p, o, shops, "CloseMenu", null, "Close");
        CredtisController credits1 = Credits("Credits1", o, "Trending Pharaoh");
        CredtisController credits2 = Credits("Credits2", o, "Thanks for playing!");
        // The two credit lines point at each other, move at speed -100, and the second starts 900
        // to the right of the first.
        credits1.other = (RectTransform)credits2.transform;
        credits2.other = (RectTransform)credits1.transform;
        credits2.GetComponent<RectTransform>().anchoredPosition = new Vector2(900, 0);
        s.boosts = Hidden(Go("Boosts", s.menu.transform));
        string[] video = { "THE TAPPER", "THE INFLUENCER", "THE HARDWORKER" }, premium = { "SUPER TAPPER", "MEGA STAR", "ULTRA COACH" };
        // For i 2 on portrait this gives "Video2P", calling WatchVideoBooster2 and labelled "THE
        // INFLUENCER (watch a video)", and "Buy2P", calling BuyBooster2 and labelled "MEGA STAR
        // (buy)".
        for (int i = 1; i <= 3; i++)
        {
            Btn("Video" + i + p, s.boosts.transform, shops, "WatchVideoBooster" + i, null, video[i - 1] + " (watch a video)");
            Btn("Buy" + i + p, s.boosts.transform, shops, "BuyBooster" + i, null, premium[i - 1] + " (buy)");
        }
        Btn("CloseBoosts" + p, s.boosts.transform, shops, "CloseMenu", null, "Close");

        s.leaderboard = Hidden(Go("Leaderboard", c, typeof(Image)));
        Txt("LeaderboardTitle", s.leaderboard.transform, "Friends");
        // Table starts as an empty transform under the hidden leaderboard panel.
        s.table = Go("Table", s.leaderboard.transform).transform;
        Btn("SaveScore" + p, s.leaderboard.transform, leaderboard, "SaveScore", null, "Save my score");
        Btn("CloseLeaderboard" + p, s.leaderboard.transform, shops, "CloseMenu", null, "Close");

        s.box = Hidden(Go("BoostBox", c, typeof(Image)));
        s.boxTitle = Txt("BoostBoxTitle", s.box.transform);
        s.boxText = Txt("BoostBoxText", s.box.transform);
        s.boxImage = Img("BoostBoxImage", s.box.transform);
        // The method strings here must match ShopsAndMenus' method names exactly, spelling
        // included.
        Btn("BoostBoxClose" + p, s.box.transform, shops, "CloseRewaredBox", null, "Start");
        s.restore = Hidden(Go("RestoreWindow", c, typeof(Image)));
        Txt("RestoreText", s.restore.transform, "Restore purchases");
        Btn("RestoreClose" + p, s.restore.transform, shops, "CloseRestoreWindow", null, "OK");
        s.activity = Hidden(Go("Activity", c, typeof(Image)));
        Txt("ActivityText", s.activity.transform, "Please wait...");
        s.particles = Stretch(Go("Particles", c));
        // The loading screen is the last child added to the canvas.
        s.loading = Loading(c);
        return s;
    }

    static GameObject SocialNetworkPrefab()
    {
        SocialNetworkScript s = Add<SocialNetworkScript>("SocialNetwork", null);
        // 400x150 matches the grid cell on both sides.
        Rect(s, 400, 150);
        Transform t = s.transform;
        s.coloredButtonUp = Img("ClickerUp", t);
        s.coloredButtonUp.gameObject.AddComponent<CanvasGroup>();
        s.coloredButtonDown = Img("ClickerDown", t);
        // The up image is visible and the down image starts at alpha 0.
        s.coloredButtonDown.gameObject.AddComponent<CanvasGroup>().alpha = 0f;
        Button clicker = Btn("Clicker", t, s, "ClickerButtonAction");
        // The Clicker has three ways in: its onClick calls ClickerButtonAction, the event trigger
        // holds the enter and exit entries, and the Click component names the down and up methods.
        // Player's click can reach each one by name.
        Triggers(clicker, s, "ClickerButonOnEnter", "ClickerButonOnExit");
        Click click = clicker.gameObject.AddComponent<Click>();
        click.targetSN = s;
        click.pointerDownMethodName = "ClickerButtonDown";
        click.pointerUpMethodName = "ClickerButtonUp";
        Transform c = clicker.transform;
        s.rootClicker = (RectTransform)c;
        s.ClickerImage = clicker.GetComponent<Image>();
        s.ClickerImageGrey = Img("ClickerGrey", c);
        s.Logo = Img("Logo", c);
        s.LogoGrey = Img("LogoGrey", c);
        s.ClikerText = Txt("NetworkName", c);
        s.ClickerFollowers = Txt("PostFollowers", c);
        s.ClickerFollowersIcon = Img("PostFollowersIcon", c);
        s.ProgressBar = Go("ProgressBar", c, typeof(Image));
        s.Progress = Txt("Progress", s.ProgressBar.transform);
        string[] values = { "Clicks", "Multiplier", "Time" };
        // Fields are set by name: for i 2 they are upgrade2GO, Upgrade2Image, UpgradeLV2,
        // UpgradeCost2, UpgradeMultiplier2, upgrade2Locked and upgrade2Max.
        for (int i = 1; i <= 3; i++)
        {
            Transform u = Btn("Upgrade" + i, t, s, "Upgrade" + i + "ButtonAction").transform;
            Triggers(u, s, "Upgrade" + i + "ButonOnEnter", "Upgrade" + i + "ButonOnExit");
            Set(s, "upgrade" + i + "GO", u.gameObject);
            Set(s, "Upgrade" + i + "Image", u.GetComponent<Image>());
            Set(s, "UpgradeLV" + i, Txt("Level" + i, u));
            Set(s, "UpgradeCost" + i, Txt("Cost" + i, u));
            Set(s, "Upgrade" + values[i - 1] + i, Txt(values[i - 1] + i, u));
            Set(s, "upgrade" + i + "Locked", Img("Locked" + i, u));
            Set(s, "upgrade" + i + "Max", Img("Max" + i, u));
        }
        // Transform.Find looks only among direct children here, so this returns the first upgrade
        // button.
        s.rootUpgrade = (RectTransform)t.Find("Upgrade1");
        // The arrow is a hidden Image.
        s.arrow = (RectTransform)Hidden(Go("Arrow", t, typeof(Image))).transform;
        return s.gameObject;
    }

    static GameObject PostPrefab()
    {
        // A post is a 600x200 wall element.
        Post post = Element(Add<Post>("Post", null), 200);
        Transform t = post.transform;
        post.background = Img("Background", t);
        post.box = Img("Box", t);
        post.message = Txt("Message", post.box.transform);
        Add<MessageBoxSize>("MessageBox", post.box.transform).rectTransfomr = post.message.rectTransform;
        // Pic and Anim start disabled, as do all 32 idiogram images; the count matches the 32
        // idiogram sprites given to WallWriter.
        post.pic = Img("Pic", t, false);
        post.picFront = Img("PicFront", t);
        post.anim = Img("Anim", t, false);
        post.speedAnim = 0.2f;
        post.backgroundSprites = Sprites("PostBackground", 2);
        Transform idiograms = Go("Idiograms", t).transform;
        post.idiograms = Enumerable.Range(0, 32).Select(i => Img("Idiogram" + i, idiograms, false)).ToArray();
        return post.gameObject;
    }

    static GameObject AcumuladorPrefab()
    {
        // An Acumulador is a 60-tall wall element with 20 network icon sprites; its icon starts
        // disabled.
        Acumulador a = Element(Add<Acumulador>("Acumulador", null), 60);
        a.acumulator = Txt("Acumulated", a.transform);
        a.icon = Img("AcumulatedIcon", a.transform, false);
        a.spritesIcon = Sprites("NetworkIcon", 20);
        return a.gameObject;
    }

    static GameObject RankingPrefab()
    {
        RankingElement r = Add<RankingElement>("RankingElement", null);
        // There are two avatars: boy at index 0, girl at index 1.
        r.avatars = new[] { new Sprite { name = "AvatarBoy" }, new Sprite { name = "AvatarGirl" } };
        r.avatarImage = Img("Avatar", r.transform);
        r.text = Txt("RankName", r.transform);
        r.score = Txt("RankScore", r.transform);
        return r.gameObject;
    }

    static GameObject Go(string name, Transform parent, params System.Type[] types)
    {
        GameObject go = new GameObject(name, types);
        if (parent != null)
        {
            // With worldPositionStays false, the child keeps its local position, rotation and
            // scale under the new parent.
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent, bool enabled = true)
    {
        Image image = Add<Image>(name, parent);
        image.enabled = enabled;
        return image;
    }

    // A UI button wired as the editor wires it; its label is a Text child of the same name.
    static Button Btn(string name, Transform parent, Object target, string method, object arg = null, string label = null)
    {
        Button b = Go(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        // The listener stores the target, the method name and an optional argument. The label Text
        // shares the button's name, so Find sees two objects under that name.
        b.onClick.AddPersistentListener(target, method, arg);
        if (label != null)
        {
            Txt(name, b.transform, label);
        }
        return b;
    }

    // The pointer enter and exit entries of an event trigger, wired as the editor wires them.
    static void Triggers(Component on, Object target, string enter, string exit)
    {
        EventTrigger trigger = on.gameObject.AddComponent<EventTrigger>();
        foreach (string method in new[] { enter, exit })
        {
            UnityEngine.Events.UnityEvent entry = new UnityEngine.Events.UnityEvent();
            // Entries are added enter first, then exit.
            entry.AddPersistentListener(target, method);
            trigger.triggers.Add(entry);
        }
    }

    static GameObject Hidden(GameObject go)
    {
        // Hidden returns the same object, so it can wrap a creation call and still yield the
        // object.
        go.SetActive(false);
        return go;
    }

    static Transform NewCanvas(string name)
    {
        // A root canvas with a raycaster, stretched to fill its parent.
        return Stretch(Go(name, null, typeof(Canvas), typeof(GraphicRaycaster)));
    }

    static LoadingScreen Loading(Transform parent)
    {
        LoadingScreen loading = Add<LoadingScreen>("Loading", parent);
        // The loading panel's CanvasGroup, not its GameObject, is what LoadingScreen holds.
        loading.loadingPanel = Go("LoadingPanel", loading.transform, typeof(Image), typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        Txt("LoadingText", loading.loadingPanel.transform, "Loading...");
        return loading;
    }

    static CredtisController Credits(string name, Transform parent, string text)
    {
        CredtisController credits = Txt(name, parent, text).gameObject.AddComponent<CredtisController>();
        credits.speed = -100f;
        Rect(credits, 800, 40);
        return credits;
    }

    static RectTransform Rect(Component c, float width, float height, Vector2? anchorMin = null, Vector2? anchorMax = null)
    {
        RectTransform r = (RectTransform)c.transform;
        // A null anchor keeps the current value; only the size is always set.
        r.anchorMin = anchorMin ?? r.anchorMin;
        r.anchorMax = anchorMax ?? r.anchorMax;
        r.sizeDelta = new Vector2(width, height);
        return r;
    }

    static RectTransform Stretch(GameObject go)
    {
        // Zero-to-one anchors with a zero size make the rect exactly fill its parent.
        return Rect(go.transform, 0, 0, Vector2.zero, Vector2.one);
    }

    // Wall elements: pivot at the bottom, a fixed height.
    static T Element<T>(T c, float height) where T : Component
    {
        // Elements are 600 wide with the pivot at the bottom centre.
        Rect(c, 600, height).pivot = new Vector2(0.5f, 0f);
        return c;
    }

    static Sprite[] Sprites(string prefix, int count)
    {
        // Sprites("Boost", 6) gives Boost0 through Boost5.
        return Enumerable.Range(0, count).Select(i => new Sprite { name = prefix + i }).ToArray();
    }

    static void Set(object target, string field, object value)
    {
        // GetField finds only public fields; a name that is not one of them returns null, and the
        // call then throws.
        target.GetType().GetField(field).SetValue(target, value);
    }
}
