// The game's main scene, built in code as Unity would load it: the objects, their links and the
// inspector values that the scripts need; art is blank. EditorScene is the same with the level
// editor's edit mode on.
using System;
using Holoville.HOTween;
using UnityEngine;
using static SceneKit;

/// <summary>
/// Assembles the main game scene in code and wires the inspector fields between its objects. Build
/// sets the store catalog first, then makes a series of inactive top-level roots: the game
/// controller with its PlayMaker state graph, the service components, the player, the cameras, the
/// tower, the decor, the level editor and the UI. Results are passed between builders, such as the
/// player to BuildDecor and the game FSM to BuildUI. ActivateAll comes last and wakes the roots in
/// creation order, so components wake only after every link is set. The layer constants serve both
/// collider layers and the raycast masks built from them, so each number has to change together
/// with every mask that uses it.
/// </summary>
public static class LoadingScene
{
    /// <summary>
    /// Masks are built as 1 &lt;&lt; layer. For example, PlatformLayer 8 gives 256 and ThumperLayer
    /// 11 gives 2048.
    /// </summary>
    public const int PlatformLayer = 8, TowerLayer = 9, PlayerLayer = 10, ThumperLayer = 11;
    // The tower's pieces stand at this distance from its axis, the player too.
    public const float Radius = 30f;

    /// <summary>
    /// Registered by Shell as "LoadingScene". It builds the play scene with the editor's edit mode
    /// off.
    /// </summary>
    public static void Build()
    {
        Build(false);
    }

    /// <summary>
    /// Registered by Shell as "EditorScene". The preference is written before Build, so it is
    /// already set when ActivateAll wakes the scene at the end of the build.
    /// </summary>
    public static void BuildEditor()
    {
        // The editor hides the UI, so the tutorial, which stops time until it is closed, counts as seen.
        PlayerPrefs.SetInt(GameSettings.FIRST_PLAY_KEY, 0);
        Build(true);
    }

    /// <summary>
    /// Every object is made under an inactive root or the inactive prefab holder, so no component
    /// wakes during the build. The order of the Top calls is the order in which the roots wake.
    /// </summary>
    static void Build(bool editMode)
    {
        // The catalog is handed over before any scene object exists, so it is already in place
        // when the store components wake.
        StoreKitBinding.SetCatalog(Catalog());

        var game = Top("GameController");
        game.AddComponent<GameController>();
        var fsm = game.AddComponent<PlayMakerFSM>();
        // The state graph is filled in while the object is still inactive, so the FSM already has
        // all its states and transitions when it wakes.
        BuildGameGraph(fsm.Fsm);

        Top("HTSequence").AddComponent<HTSequence>();
        Top("PoolManager").AddComponent<PoolManager>();
        Top("DebugView").AddComponent<DebugView>();
        Top("Flurry").AddComponent<FlurrySessionStarter>();
        // A single object carries all the service components, so they wake together as one root.
        var services = Top("Services").transform;
        services.gameObject.AddComponent<ScoreController>();
        services.gameObject.AddComponent<FoodCanController>();
        services.gameObject.AddComponent<LifeController>();
        services.gameObject.AddComponent<ConnectivityTester>();
        services.gameObject.AddComponent<FacebookController>();
        services.gameObject.AddComponent<TwitterController>();
        var store = services.gameObject.AddComponent<StoreSettingsController>();
        // Life cost and five bundle amounts given as inspector values. The five bundles line up in
        // count with the five tier buttons that BuildUI makes.
        store.Settings = new StoreSettings { LifeCost = 10, CanFoodBundle1 = 50, CanFoodBundle2 = 120, CanFoodBundle3 = 300, CanFoodBundle4 = 700, CanFoodBundle5 = 1500 };

        // BuildPlayer runs first because its result is passed to BuildDecor. BuildUI receives the
        // game FSM made above.
        var player = BuildPlayer();
        BuildCameras();
        BuildTower();
        BuildDecor(player);
        BuildLevelEditor(editMode);
        BuildUI(fsm);

        // Wakes every queued root in the order it was made, then clears the queue, so a later
        // build starts from an empty list.
        ActivateAll();
    }

    /// <summary>
    /// Makes one product per SKUs name, taking the price at the same index. For example, the first
    /// name gets price "0.99" and formattedPrice "$0.99", and its identifier and title are both the
    /// enum name.
    /// </summary>
    static StoreKitProduct[] Catalog()
    {
        string[] prices = { "0.99", "1.99", "4.99", "9.99", "19.99", "1.99" };
        var names = Enum.GetNames(typeof(SKUs));
        var products = new StoreKitProduct[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            products[i] = new StoreKitProduct { productIdentifier = names[i], title = names[i], price = prices[i], formattedPrice = "$" + prices[i], currencyCode = "USD" };
        }
        return products;
    }

    /// <summary>
    /// Each transition reads from-state, event, to-state. A normal run goes Load, LevelReady, Idle,
    /// GameStarted, GameStart, ReadyToPlay, Play. A death goes to AddLife, which leads either
    /// through AddedLife to Respawn and back to GameStart, or through GameStopped to GameLost and
    /// then Idle.
    /// </summary>
    static void BuildGameGraph(HutongGames.PlayMaker.Fsm fsm)
    {
        fsm.AddState("Load", new GameLoadStateAction());
        fsm.AddState("Idle", new IdleStateAction());
        fsm.AddState("GameStart", new GameStartAction());
        fsm.AddState("Play", new PlayStateAction());
        fsm.AddState("Paused", new GamePausedStateAction());
        fsm.AddState("AddLife", new AddLifeAction());
        fsm.AddState("Respawn", new RespawnStateAction());
        fsm.AddState("GameLost", new GameLostStateAction());
        fsm.AddState("EditorGameStart", new EditorGameStartAction());
        fsm.AddState("EditorPlay", new EditorPlayStateAction());
        // The same event name can lead to different targets: GameStopped goes to Idle from Paused
        // and from GameLost, but to GameLost from AddLife. Renaming an event must keep every pair
        // that uses it in step.
        fsm.AddTransition("Load", "LevelReady", "Idle");
        fsm.AddTransition("Idle", "GameStarted", "GameStart");
        fsm.AddTransition("Idle", "EditorGameStarted", "EditorGameStart");
        fsm.AddTransition("GameStart", "ReadyToPlay", "Play");
        fsm.AddTransition("Play", "GamePaused", "Paused");
        fsm.AddTransition("Play", "PlayerDied", "AddLife");
        fsm.AddTransition("Paused", "GameResumed", "Play");
        fsm.AddTransition("Paused", "GameStopped", "Idle");
        fsm.AddTransition("AddLife", "AddedLife", "Respawn");
        fsm.AddTransition("AddLife", "GameStopped", "GameLost");
        fsm.AddTransition("Respawn", "GameStarted", "GameStart");
        fsm.AddTransition("GameLost", "GameStopped", "Idle");
        fsm.AddTransition("EditorGameStart", "ReadyToPlay", "EditorPlay");
    }

    /// <summary>
    /// The root stays on the tower's axis and the body sits Radius out on -z. Turning the root
    /// about the axis therefore carries the body around the tower at distance 30.
    /// </summary>
    static PlayerController BuildPlayer()
    {
        var go = Top("Player");
        // A kinematic body is moved by its transform rather than by physics forces.
        go.AddComponent<Rigidbody>().isKinematic = true;
        var player = go.AddComponent<PlayerController>();
        var body = Make("Body", go.transform, new Vector3(0, 0, -Radius));
        Renderer(body, "Player");
        // The 4 by 6 by 4 box is centred 3 up, so it spans y 0 to 6 and its bottom lines up with
        // the body's origin.
        Box(body, new Vector3(4, 6, 4), new Vector3(0, 3, 0), false, PlayerLayer);
        player.body = body.transform;
        // StartingPlatform is a separate top-level root made here, so it wakes just after the
        // player in ActivateAll's order.
        player.StartingPlatform = Top("StartingPlatform").transform;
        // 256 + 2048 = 2304. Thumper platforms stand on a layer of their own and are added here so
        // the player still lands on them.
        player.platformLayers = (1 << PlatformLayer) | (1 << ThumperLayer);
        return player;
    }

    /// <summary>
    /// A rig carries the player camera component, with the main camera as its child and a
    /// foreground particle emitter fixed relative to that camera.
    /// </summary>
    static void BuildCameras()
    {
        var rig = Top("CameraRig");
        rig.AddComponent<PlayerCamera>();
        var main = Make("Main Camera", rig.transform);
        // Camera.main looks the camera up by this tag. Shell's aim command needs it.
        main.tag = "MainCamera";
        main.AddComponent<Camera>();
        main.AddComponent<CameraTeleportScale>();
        main.AddComponent<CameraDeathShake>();

        // Placed 40 below and 30 in front of the camera, so the particles move with the view.
        var particles = Make("ForegroundParticles", main.transform, new Vector3(0, -40, 30)).AddComponent<ForegroundParticleEmitter>();
        particles.width = 60;
        // Curves run linearly over time 0 to 1. Distribution stays at 1, velocity falls from 1 to
        // 0.5, and size shrinks from 1 to 0.
        particles.distribution = Curve(1, 1);
        particles.velocityOverLifetime = Curve(1, 0.5f);
        particles.sizeOverLifetime = Curve(1, 0);
        // The particle is made under the inactive prefab holder, so it serves only as a template
        // for the emitter.
        var particle = Prefab("ForegroundParticle");
        Renderer(particle, "Particle");
        particles.particlePrefab = particle.AddComponent<ForegroundParticle>();
    }

    static void BuildTower()
    {
        var tower = Top("Tower").AddComponent<TowerController>();
        tower.towerMaterial = new Material("Tower");
        // Singularity is its own root rather than a child of Tower, so the disintegration pivot
        // and the vortex under it keep their own transform.
        var singularity = Top("Singularity");
        tower.disintegrationPivot = singularity.transform;
        var vortex = Make("Vortex", singularity.transform).AddComponent<VortexController>();
        vortex.vortexParticles = vortex.gameObject.AddComponent<ParticleSystem>();

        var slab = Prefab("TowerSlab");
        var slabComp = slab.AddComponent<TowerSlab>();
        slabComp.prefabId = "TowerSlab";
        // The 10.2 by 10 by 1 box is centred at (0, 5, -24), so it spans y 0 to 10 and stands 24
        // from the axis, inside the player's radius of 30.
        Box(slab, new Vector3(10.2f, 10, 1), new Vector3(0, 5, -24), false, TowerLayer);
        var face = Make("Face", slab.transform, new Vector3(0, 5, -24));
        face.AddComponent<MeshFilter>().sharedMesh = Quad();
        slabComp.meshRenderer = Renderer(face, "Tower");
        tower.slabPrefab = slabComp;

        var builder = Top("TowerBuilder").AddComponent<TowerBuilder>();
        // Pieces.All is lazy, so each piece prefab is built as this loop reaches it and is added
        // in the order it is yielded.
        foreach (var prefab in Pieces.All())
        {
            builder.prefabs.Add(prefab);
        }
    }

    static void BuildDecor(PlayerController player)
    {
        var floors = Top("FloorCounters").AddComponent<FloorCounterController>();
        floors.player = player;
        var counter = Prefab("FloorCounter").AddComponent<FloorCounter>();
        // The number sits at z = -Radius - 6 = -36, six units outside the player's path.
        counter.textMesh = Text(Make("Number", counter.transform, new Vector3(0, 0, -Radius - 6)).transform, "text");
        floors.floorCounterPrefab = counter;

        var texts = Top("TowerTexts").AddComponent<TowerTextController>();
        texts.towerTextPrefab = Prefab("TowerText").AddComponent<TowerText>();

        // The two decor platforms come out as follows: i = 0 stands at height 40 turned 150
        // degrees, and i = 1 at height 120 turned 210 degrees.
        for (int i = 0; i < 2; i++)
        {
            var decor = Top("DecorPlatform" + (i + 1), new Vector3(0, 40 + 80 * i, 0));
            decor.transform.localRotation = Yaw(150 + 60 * i);
            var controller = decor.AddComponent<PlatformController>();
            // The deck and its detector share z = -Radius - 10 = -40, ten units beyond the player.
            controller.platform = Make("Deck", decor.transform, new Vector3(0, 0, -Radius - 10)).transform;
            Renderer(controller.platform.gameObject, "Decor");
            var detector = Make("Detector", decor.transform, new Vector3(0, 0, -Radius - 10));
            // The detector is a trigger left on layer 0, which is outside the player's platform
            // mask, so the player's platform checks don't treat it as ground.
            Box(detector, new Vector3(10, 10, 10), Vector3.zero, true);
            controller.playerDetector = detector.AddComponent<CollisionDetector>();
        }
    }

    /// <summary>
    /// Edit and construct are each reachable only from idle and return only to idle. There is no
    /// direct step between them.
    /// </summary>
    static void BuildLevelEditor(bool editMode)
    {
        var go = Top("LevelEditor");
        var editor = go.AddComponent<LevelEditor>();
        editor.isEditMode = editMode;
        // 1 << 9 = 512, the tower layer only.
        editor.towerLayers = 1 << TowerLayer;
        var fsm = go.AddComponent<FSMController>();
        fsm.fsmName = "LevelEditor";
        fsm.stateNames = new System.Collections.Generic.List<string> { "EditorIdleState", "EditorEditState", "EditorConstructState" };
        fsm.transitions = new System.Collections.Generic.List<FSMTransition>
        {
            new FSMTransition { fromState = "EditorIdleState", transition = "edit", toState = "EditorEditState" },
            new FSMTransition { fromState = "EditorIdleState", transition = "construct", toState = "EditorConstructState" },
            new FSMTransition { fromState = "EditorEditState", transition = "idle", toState = "EditorIdleState" },
            new FSMTransition { fromState = "EditorConstructState", transition = "idle", toState = "EditorIdleState" }
        };
        var idle = go.AddComponent<EditorIdleState>();
        // 1 + 256 + 512 + 2048 = 2817. The mask covers the default layer, platforms, the tower and
        // thumpers, and leaves out the player layer.
        idle.layerMask = (1 << 0) | (1 << PlatformLayer) | (1 << TowerLayer) | (1 << ThumperLayer);
        idle.selectionMaterial = new Material("Selection");
        go.AddComponent<EditorEditState>();
        go.AddComponent<EditorConstructState>().layerMask = 1 << TowerLayer;
        editor.fsmController = fsm;
    }

    static void BuildUI(PlayMakerFSM fsm)
    {
        // The UI camera stands at z = -100, and the height markers under it are 100 forward, which
        // puts them at world z 0.
        var uiCamera = Top("UICamera", new Vector3(0, 0, -100)).AddComponent<Camera>();
        var markers = Make("HeightMarkers", uiCamera.transform, new Vector3(0, 0, 100)).AddComponent<HeightMarkerController>();
        markers.uiCamera = uiCamera;
        var marker = Prefab("HeightMarker").AddComponent<HeightMarker>();
        marker.prefabId = "HeightMarker";
        marker.textMesh = Text(marker.transform, "text");
        markers.markerPrefab = marker;

        var fade = Top("ScreenTransition").AddComponent<ScreenTransitionController>();
        fade.overlay = Make("Overlay", fade.transform).AddComponent<tk2dSprite>();
        // The overlay starts black at zero alpha, so the screen starts fully visible.
        fade.overlay.color = new Color(0, 0, 0, 0);

        var ui = Top("UI");
        var controller = ui.AddComponent<UIController>();
        controller.fsm = fsm;
        var t = ui.transform;

        var leaderboard = Make("Leaderboard", t).AddComponent<LeaderboardRenderer>();
        // Row i + 1 fills index i of both arrays, so names[0] and scores[0] belong to row1.
        leaderboard.names = new tk2dTextMesh[5];
        leaderboard.scores = new tk2dTextMesh[5];
        for (int i = 0; i < 5; i++)
        {
            var row = Make("row" + (i + 1), leaderboard.transform).transform;
            leaderboard.names[i] = Text(row, "name");
            leaderboard.scores[i] = Text(row, "score");
        }
        Sequence(Make("LoadingScreen", t), HTSequenceId.LoadingScreen);
        var level = Make("LevelNotification", t).AddComponent<LevelNotificationController>();
        level.levelText = Text(level.transform, "txtLevel");
        Sequence(level.gameObject, HTSequenceId.LevelReachedPopup);

        // The request panel is built before the main menu because the menu keeps a reference to
        // it.
        var appRequests = AppRequestPanel(t);
        MainMenu(t, appRequests);
        InGame(t);
        ContinuePanel(t);
        // Object and button names are what Shell's tap, press and find commands match on. Several
        // panels share names such as btnClose, and the first active match wins there.
        var over = Panel<GameOverPanel>(t, HTSequenceId.GameOverScreen);
        over.btnRestart = Button(over.transform, "btnRestart");
        over.btnQuit = Button(over.transform, "btnQuit");
        over.txtContinue = Text(over.transform, "txtContinue", "GAME OVER");
        over.txtScore = Text(over.transform, "txtScore");
        over.btnPostFB = Online(Button(over.transform, "btnPostFB"));
        over.btnPostTwitter = Online(Button(over.transform, "btnPostTwitter"));
        var pause = Panel<PauseMenuPanel>(t, HTSequenceId.PauseMenuScreen);
        pause.btnResume = Button(pause.transform, "btnResume");
        pause.btnQuit = Button(pause.transform, "btnQuit");
        var tutorial = Panel<TutorialPanel>(t, HTSequenceId.TutorialScreen);
        tutorial.btnClose = Button(tutorial.transform, "btnClose");
        var score = Panel<ScorePanel>(t, HTSequenceId.ScoreScreen);
        score.btnClose = Button(score.transform, "btnClose");
        score.txtScore = Text(score.transform, "txtScore");
        var premium = Panel<StorePanel>(t, HTSequenceId.PremiumScreen);
        premium.btnClose = Button(premium.transform, "btnClose");
        premium.btnBuy = Online(Button(premium.transform, "btnBuy", "BUY"));
        premium.btnRestorePremium = Online(Button(premium.transform, "btnRestorePremium"));
        var buy = Panel<BuyPanel>(t, HTSequenceId.BuyScreen);
        buy.btnClose = Button(buy.transform, "btnClose");
        // Tier i gets event i % count. If the enum has fewer values than the five tiers, the later
        // tiers wrap back to its first value instead of running past the end.
        var fiksu = (Fiksu.FiksuPurchaseEvent[])Enum.GetValues(typeof(Fiksu.FiksuPurchaseEvent));
        for (int i = 0; i < 5; i++)
        {
            var bundle = Online(Button(buy.transform, "tier" + (i + 1)));
            var item = bundle.gameObject.AddComponent<PurchaseBundleUIItem>();
            // tier1 to tier5 map to SKUs values 0 to 4 by cast, so the order of the SKUs enum
            // decides which product each tier sells.
            item.bundleID = (SKUs)i;
            item.uiItem = bundle;
            item.txtQuantity = Text(item.transform, "txtQuantity");
            item.txtCost = Text(item.transform, "txtCost");
            item.fiksuPurchaseEvent = fiksu[i % fiksu.Length];
        }
        var purchasing = Panel<PurchasingPanel>(t, HTSequenceId.PurchasingScreen);
        purchasing.mainText = Text(purchasing.transform, "mainText");
        var gift = Panel<FriendGiftPanel>(t, HTSequenceId.FriendGiftScreen);
        gift.giftCounterTxt = Text(gift.transform, "giftCounterTxt");
        gift.btnAccept = Button(gift.transform, "btnAccept");
        var invite = Panel<FriendsRequestPanel>(t, HTSequenceId.FriendsRequestScreen);
        invite.btnClose = Button(invite.transform, "btnClose");
        invite.btnSendRequest = Online(Button(invite.transform, "btnSendRequest"));

        // The ad network is not rebuilt: its banner is a plain object, hidden until an ad shows.
        var ads = Make("Ads", t).AddComponent<AdsController>();
        ads.banner = Make("AdBanner", ads.transform);
        ads.banner.AddComponent<tk2dSprite>();
        Text(ads.banner.transform, "txtAd", "AD");
        // The banner starts inactive, so it is skipped by Shell's look and by lookups until
        // something turns it on.
        ads.banner.SetActive(false);
    }

    static void MainMenu(Transform ui, AppRequestPanel appRequests)
    {
        var menu = Panel<MainMenuPanel>(ui, HTSequenceId.MainMenuScreen);
        var t = menu.transform;
        menu.btnPlay = Button(t, "btnPlay");
        menu.btnScore = Button(t, "btnScore");
        menu.btnRate = Button(t, "btnRate");
        menu.btnPremium = Online(Button(t, "btnPremium"));
        menu.btnFacebook = Online(Button(t, "btnFacebook"));
        menu.btnGameCenter = Online(Button(t, "btnGameCenter"));
        menu.btnStore = Online(Button(t, "btnStore"));
        menu.btnAppRequestMail = Online(Button(t, "btnAppRequestMail"));
        // The counter is a child of the mail button rather than of the panel, so it shows and
        // hides with that button.
        menu.appRequestCounter = Text(menu.btnAppRequestMail.transform, "appRequestCounter");
        menu.buyLabel = Text(t, "buyLabel");
        menu.appRequestPanel = appRequests;
        // Each sequence is its own object under the menu, carrying one scale animation named after
        // its id.
        Sequence(Make("FacebookLoggedIn", t), HTSequenceId.FacebookLoggedInAnimation);
        Sequence(Make("FacebookLoggedOut", t), HTSequenceId.FacebookLoggedOutAnimation);
        Sequence(Make("MailIcon", t), HTSequenceId.MailAnimation);
    }

    static void InGame(Transform ui)
    {
        var panel = Panel<InGamePanel>(ui, HTSequenceId.GamePlayScreen);
        var t = panel.transform;
        panel.btnPause = Button(t, "btnPause");
        panel.btnLeft = Button(t, "btnLeft");
        panel.btnRight = Button(t, "btnRight");
        panel.btnUp = Button(t, "btnUp");
        panel.txttopScore = Text(t, "txttopScore");
        // The score text starts as "0". The other texts start empty.
        panel.txtScore = Text(t, "txtScore", "0");
        panel.txtFoodCanCount = Text(t, "txtFoodCanCount");
    }

    static void ContinuePanel(Transform ui)
    {
        var panel = Panel<ContinuePanel>(ui, HTSequenceId.ContinueScreen);
        var t = panel.transform;
        // Continue and buy sit under their own pivots, so each group can be moved or hidden as a
        // whole.
        panel.continuePivot = Make("continuePivot", t).transform;
        panel.buyPivot = Make("buyPivot", t).transform;
        panel.btnContinue = Button(panel.continuePivot, "btnContinue");
        panel.btnBuy = Button(panel.buyPivot, "btnBuy");
        panel.btnClose = Button(t, "btnClose");
        panel.btnFacebookInvite = Online(Button(t, "btnFacebookInvite"));
        panel.txtLifeCost = Text(t, "txtLifeCost");
        panel.txtCanFoodCounter = Text(t, "txtCanFoodCounter");
        // The two colours are inspector values for the can counter. The choice between them is
        // made by the panel component.
        panel.lowCanCountColor = Color.red;
        panel.highCanCountColor = Color.green;
    }

    static AppRequestPanel AppRequestPanel(Transform ui)
    {
        var panel = Panel<AppRequestPanel>(ui, HTSequenceId.AppRequestScreen);
        var t = panel.transform;
        panel.btnClose = Button(t, "btnClose");
        panel.btnCheckAll = Button(t, "btnCheckAll");
        panel.btnSend = Online(Button(t, "btnSend"));
        panel.scrollArea = Make("ScrollArea", t).AddComponent<tk2dUIScrollableArea>();
        panel.contentPivot = Make("Content", panel.scrollArea.transform).transform;
        // The list item is a prefab under the inactive holder. The toggle reuses the button's
        // tk2dUIItem as its uiItem rather than making a second one.
        var item = Prefab("AppRequestItem").AddComponent<AppRequestUiItem>();
        item.sprite = Make("Picture", item.transform).AddComponent<tk2dSpriteFromTexture>();
        var toggle = Button(item.transform, "Toggle");
        item.toggleButton = toggle.gameObject.AddComponent<tk2dUIToggleButton>();
        item.toggleButton.uiItem = toggle;
        panel.uiItemPrefab = item;
        return panel;
    }

    // A panel below the UI with the HTControl that shows and hides it, named after the panel.
    static T Panel<T>(Transform ui, HTSequenceId id) where T : UIPanel
    {
        // The object is named after the type, so Panel<GameOverPanel> makes "GameOverPanel", and
        // paths printed by Shell read UI/GameOverPanel/....
        var go = Make(typeof(T).Name, ui);
        var panel = go.AddComponent<T>();
        panel.panelId = id;
        Sequence(go, id);
        return panel;
    }

    static void Sequence(GameObject target, HTSequenceId id)
    {
        // The child is named after the id; for example, HTSequenceId.PauseMenuScreen makes
        // "PauseMenuScreen". It starts at zero scale, so its content is invisible until the
        // animation grows it to one over 0.3 seconds, easing out on show and in on reverse.
        var control = Make(id.ToString(), target.transform).AddComponent<HTScaleAnimation>();
        control.transform.localScale = Vector3.zero;
        control.scale = Vector3.one;
        control.animationName = id;
        control.duration = 0.3f;
        control.easeType = EaseType.EaseOutQuad;
        control.reverseEaseType = EaseType.EaseInQuad;
        // Time-scale independent updates keep the animation running while the game's time is
        // stopped.
        control.updateType = UpdateType.TimeScaleIndependentUpdate;
    }

    // The buttons that need the internet are dimmed and turned off without it.
    static tk2dUIItem Online(tk2dUIItem button)
    {
        // Returns the same button, so the call can wrap a Button(...) call inline.
        button.gameObject.AddComponent<ButtonConnectivityController>();
        return button;
    }
}
