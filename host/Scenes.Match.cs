// Scene table: the single-player match (PlayingScene, PlayingSceneRight), two players, the weapon
// trial, and the Resources prefabs a match instantiates (characters by weapon and by armor, their
// arrows, effects, items). World units are screen pixels: the canvas covers 0..1920 x 0..1080.
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.StandIn.Engine;

public static partial class SceneTable
{
    // Weapon prefabs: resourceName, arrow loading time (the shop's delay), super arrow: arrows
    // fired at once (x2/x3 number) and damage factor (x2 damage).
    static readonly (string name, float loading, int arrows, float damage)[] weaponPrefabs = {
        ("StickmanArcher1", 0.3f, 2, 1), ("StickmanAxe", 0.35f, 1, 2), ("StickmanKnife", 0.25f, 2, 1),
        ("StickmanTenis", 0.12f, 1, 2), ("StickmanSpear", 0.15f, 1, 2), ("StickmanGrenade", 0.5f, 3, 1),
        ("StickmanMagicCard", 0.25f, 3, 1), ("StickmanBrick", 0.3f, 1, 2), ("StickmanBottle", 0.2f, 1, 2),
        ("StickmanShovel", 0.4f, 1, 2),
    };

    // Armor prefabs "Stickman_<ID>": the body with the first weapon, health 100 + boost.
    static readonly (string id, float boost)[] armorPrefabs = {
        ("none", 0), ("santa", 10), ("xcap", 12), ("witch", 15), ("chevalier", 20), ("cowboy", 30),
        ("viking", 40), ("zombie", 50), ("spiderman", 60), ("ironman", 70), ("hulk", 80),
    };

    /// <summary>
    /// The two single-player scenes share one builder that differs only in the hand flag. Every
    /// prefab is registered here, before any scene loads, because scene and character builders
    /// fetch prefabs with Resources.Load while they run.
    /// </summary>
    static partial void MatchScenes()
    {
        RegisterScene("PlayingScene", () => PlayingScene(false));
        RegisterScene("PlayingSceneRight", () => PlayingScene(true));
        RegisterScene("TwoPlayer", TwoPlayer);
        RegisterScene("WeaponTrial", WeaponTrial);

        foreach (var weapon in weaponPrefabs)
        {
            // Each lambda captures its own copy w, so every prefab builder uses its own weapon's
            // tuple when it runs later.
            var w = weapon;
            RegisterPrefab(w.name, root => Character(root, w, 100));
            // A normal arrow always deals 40 damage.
            RegisterPrefab(w.name + "_Arrow", root => Arrow(root, 40));
            // A super arrow deals 40 times the weapon's damage factor. For example, StickmanAxe
            // (2) deals 80, while StickmanArcher1 (1) stays at 40 and gets its boost from firing 2
            // arrows instead.
            RegisterPrefab(w.name + "_SuperArrow", root => Arrow(root, 40 * w.damage));
        }
        foreach (var armor in armorPrefabs)
        {
            var a = armor;
            // Every armor body carries the first weapon in the table, StickmanArcher1, with 100
            // plus the boost as its health. For example, "Stickman_hulk" has 180.
            RegisterPrefab("Stickman_" + a.id, root => Character(root, weaponPrefabs[0], 100 + a.boost));
        }
        // Make with an empty path adds the listed components to the prefab root itself (Arrow
        // relies on this when it reads root.GetComponent).
        RegisterPrefab("Blood", root => { Make("", typeof(BloodController)); Make("Particles", typeof(ParticleSystem)); });
        RegisterPrefab("shield", root => Size(Make("", typeof(ShieldController), typeof(BoxCollider2D), typeof(AudioSource)), 160, 260));
        RegisterPrefab("freeze", root => Make("", typeof(FreezeElement)));
        RegisterPrefab("CoinTake", root => { Make("", typeof(CoinTakeController)); Make("Text", typeof(Text)); });
        // The assignment's value is the prefab's text, which the lambda discards.
        RegisterPrefab("HeadshotTip", root => Make("Text", typeof(Text)).GetComponent<Text>().text = "Headshot");
        RegisterPrefab("HealthUpAnimation", root => Make("Text", typeof(Text)).GetComponent<Text>().text = "+Health");
        RegisterPrefab("Boom", root => Size(Make("", typeof(BoomController), typeof(Rigidbody2D), typeof(BoxCollider2D)), 60, 60));
        RegisterPrefab("JointedStickman", root =>
        {
            Make("Body", typeof(Rigidbody2D));
            // The head's hinge is connected to the rigidbody of the Body made on the line above,
            // reached again through its path.
            Make("Body/Head", typeof(Rigidbody2D), typeof(HingeJoint2D)).GetComponent<HingeJoint2D>().connectedBody = Make("Body").GetComponent<Rigidbody2D>();
        });
    }

    /// An item button's children: its price, its stock number and its icon.
    static void ItemButtonParts(string item)
    {
        // Each item button starts with a price of "50".
        Make(item + "/PriceLayout/Price", typeof(Text)).GetComponent<Text>().text = "50";
        Make(item + "/PriceBackground", typeof(Image));
        Make(item + "/Number", typeof(Text));
        Make(item + "/number", typeof(Image));
        Make(item + "/number/text", typeof(Text));
        Make(item + "/icon", typeof(Image));
    }

    // ---- prefabs ----

    /// A character: "Health" with its "Top" bar; the archer with its clips, body parts (the head
    /// counts double damage x3) and the hand holding the bow (weapon 0) and the super bow (weapon 1).
    static void Character(GameObject root, (string name, float loading, int arrows, float damage) weapon, float health)
    {
        // The character root is 100 by 200, so its top edge is 100 above its centre.
        Size(root, 100, 200);
        StickmanArcherCharacter character = root.AddComponent<StickmanArcherCharacter>();
        character.x2DamageName = new[] { "Head" };
        character.destroyDelay = -1;
        // The Health child holds the maximum health passed in: 100 for weapon prefabs, or 100 plus
        // the boost for armor prefabs.
        Make("Health", typeof(HealthController)).GetComponent<HealthController>().maximumHealth = health;
        // The Top bar is 100 by 10 and sits at Health's origin.
        Size(At(Make("Health/Top"), 0, 0), 100, 10);
        // Health is then moved to local y 130, which puts the bar 30 above the character's top
        // edge.
        At(Make("Health"), 0, 130);

        GameObject archer = Size(Make("Archer", typeof(Animation), typeof(StickmanArcherController), typeof(StickmanStartGenerator)), 100, 200);
        // Each clip is loaded by name and added under that same name, so the archer's Animation
        // can play it by that name.
        foreach (string clip in new[] { "Idle", "Bowing", "Pulling", "Shot", "beHit", "WalkToWard", "WalkBackWard", "WalkStop" })
            archer.GetComponent<Animation>().AddClip(Resources.Load<AnimationClip>(clip), clip);
        // The loop mode is set on the Idle clip that Resources.Load returns.
        Resources.Load<AnimationClip>("Idle").wrapMode = WrapMode.Loop;
        StickmanArcherController controller = archer.GetComponent<StickmanArcherController>();
        // The arrow loading time comes from the weapon tuple, for example 0.12 for StickmanTenis.
        controller.arrowLoadingTime = weapon.loading;
        controller.destroyDelay = -1;

        // The head is a 50 by 50 box centred at local y 70, so it covers y 45 to 95.
        GameObject head = At(Make("Archer/Head", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(StickmanCollisionController)), 0, 70);
        head.GetComponent<BoxCollider2D>().size = new Vector2(50, 50);
        // The body is a 30 by 130 box centred at -25, so it covers y -90 to 40 and stays just
        // below the head.
        GameObject body = At(Make("Archer/Body", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(HingeJoint2D), typeof(StickmanCollisionController)), 0, -25);
        body.GetComponent<BoxCollider2D>().size = new Vector2(30, 130);
        // The body's hinge joins it to the head's rigidbody.
        body.GetComponent<HingeJoint2D>().connectedBody = head.GetComponent<Rigidbody2D>();

        At(Make("Archer/Body/Hand_HHHAND"), 25, 30);
        Make("Archer/Body/Hand_HHHAND/Bow", typeof(WeaponIdentifier));
        // The bow's single ArrowPoint fires the weapon's "_Arrow" prefab.
        Make("Archer/Body/Hand_HHHAND/Bow/ArrowPoint", typeof(WeaponGenerator)).GetComponent<WeaponGenerator>().arrowPrefab =
            Resources.Load<RectTransform>(weapon.name + "_Arrow");
        GameObject super = Make("Archer/Body/Hand_HHHAND/SuperBow", typeof(WeaponIdentifier));
        // Identifier 1 marks the super bow. The bow above keeps the component's own default
        // identifier.
        super.GetComponent<WeaponIdentifier>().identifier = 1;
        for (int i = 0; i < weapon.arrows; i++)
        {
            WeaponGenerator generator = Make("Archer/Body/Hand_HHHAND/SuperBow/ArrowPoint" + i, typeof(WeaponGenerator)).GetComponent<WeaponGenerator>();
            generator.arrowPrefab = Resources.Load<RectTransform>(weapon.name + "_SuperArrow");
            // There is one ArrowPoint per super arrow, offset 5 apart in angle. For example,
            // StickmanGrenade (3 arrows) gets ArrowPoint0, 1 and 2 at offsets 0, 5 and 10.
            generator.angleOffset = i * 5;
        }
        // The super bow is built with all its arrow points and then left inactive.
        super.SetActive(false);
        GameObject guide = Make("Archer/Body/Hand_HHHAND/Guide", typeof(BowGuideController));
        // The aiming guide has five Image dots and starts hidden; the controller reaches it
        // through _guide.
        for (int i = 0; i < 5; i++) Make("Archer/Body/Hand_HHHAND/Guide/Dot" + i, typeof(Image));
        guide.SetActive(false);
        controller._guide = guide.GetComponent<BowGuideController>();
    }

    static void Arrow(GameObject root, float damage)
    {
        // The arrow's components go on the prefab root, which is sized 60 by 8.
        Size(Make("", typeof(ArrowController), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Image)), 60, 8);
        root.GetComponent<ArrowController>().damage = damage;
        // A gravity scale of 15 makes the arrow fall steeply in this pixel-sized world.
        root.GetComponent<Rigidbody2D>().gravityScale = 15;
        // The collider matches the 60 by 8 size of the root.
        root.GetComponent<BoxCollider2D>().size = new Vector2(60, 8);
    }

    // ---- scenes ----

    static void PlayingScene(bool rightHand)
    {
        // The camera is centred on the 1920 by 1080 canvas.
        ScreenCamera();
        Make("Ads", typeof(ShowAds));
        GameObject canvas = Rect(Make("Canvas", typeof(Canvas), typeof(PlayingSceneController)), 960, 540, 1920, 1080);
        PlayingSceneController scene = canvas.GetComponent<PlayingSceneController>();
        // The barrier is a 40 by 400 strip at the centre of the screen. It starts inactive, and
        // the scene controller gets its transform.
        GameObject barrier = Rect(Make("Canvas/Barrier", typeof(Animator), typeof(BoxCollider2D)), 960, 500, 40, 400);
        barrier.SetActive(false);
        scene.barrierPanel = barrier.transform;
        // The player template is inactive, and the scene controller clones it.
        scene.playerPrefab = MatchPlayer("Canvas/Player", 300, 330).transform;
        // Each AI death calls the scene's addScore. Only this scene passes true for dieforCoin;
        // the trial and online scenes pass false.
        MatchSpawner("Canvas/AutomaticSpawn", 1500, 330, true).dieEvent.AddPersistentListener(scene, "addScore");
        Rect(Make("Canvas/TwoAutomaticStickman/Flag1"), 1400, 650, 300, 250);
        Rect(Make("Canvas/TwoAutomaticStickman/Flag2"), 1600, 300, 300, 250);

        scene.videoRewardSpawner = Rect(Make("Canvas/VideoRewardSpawn", typeof(ItemSpawnController)), 960, 850, 600, 200).GetComponent<ItemSpawnController>();
        GameObject video = Rect(Make("Canvas/VideoRewardSpawn/VideoItem", typeof(BoxCollider2D)), 960, 850, 80, 80);
        // The video reward item is a trigger collider and starts hidden under its spawner.
        video.GetComponent<BoxCollider2D>().isTrigger = true;
        video.SetActive(false);

        Rect(Make("Canvas/ScoreBar", typeof(ScoreBarController)), 960, 1020, 200, 60);
        Make("Canvas/ScoreBar/Value", typeof(Text));
        Rect(Make("Canvas/Coin", typeof(CoinController)), 1500, 1020, 200, 60);
        Make("Canvas/Coin/Value", typeof(Text));
        Rect(Make("Canvas/Diamond", typeof(DiamondController)), 1700, 1020, 200, 60);
        Make("Canvas/Diamond/Number", typeof(Text));

        // The item panel on the free side of the screen, mirrored for the right hand as
        // ItemPanelFlip.rightHand(true) leaves it.
        float side = rightHand ? -1 : 1;
        // For the right hand the panel sits at x 1840 with its x scale at -1, which mirrors it;
        // otherwise it sits at x 80.
        GameObject panel = Rect(Make("Canvas/ItemPanel", typeof(Animator), typeof(ItemPanelController), typeof(ItemPanelFlip)), rightHand ? 1840 : 80, 600, 120, 480);
        panel.transform.localScale = new Vector3(side, 1, 1);
        ItemPanelFlip flip = panel.GetComponent<ItemPanelFlip>();
        flip.items = new Transform[4];
        // The two arrays pair up by index, so the "superarrow" button carries the type
        // "superdamage".
        string[] items = { "health", "superarrow", "shield", "freeze" }, types = { "health", "superdamage", "shield", "freeze" };
        for (int i = 0; i < 4; i++)
        {
            string item = "Canvas/ItemPanel/" + items[i];
            // The buttons share the panel's x and step down by 120 from y 780, giving 780, 660,
            // 540 and 420.
            GameObject button = Rect(Make(item, typeof(Image), typeof(Button), typeof(ButtonLurchController), typeof(ItemNumberCountController)), panel.transform.position.x, 780 - 120 * i, 100, 100);
            // A button's -1 scale cancels the panel's -1 in the right-hand layout, so the button's
            // own contents stay unmirrored.
            button.transform.localScale = new Vector3(side, 1, 1);
            button.GetComponent<ItemNumberCountController>().type = types[i];
            button.GetComponent<ButtonLurchController>().LurchTransform = button.transform;
            // flip.items lists the four buttons in the same order as the arrays.
            flip.items[i] = button.transform;
            ItemButtonParts(item);
        }
        // The ItemPanelButton sits below the buttons at y 300 and opens the panel's
        // ItemPanelController.
        Rect(Make("Canvas/ItemPanelButton", typeof(ItemPanelButton)), panel.transform.position.x, 300, 100, 60).GetComponent<ItemPanelButton>().panel = panel.GetComponent<ItemPanelController>();

        scene.saveMeMenu = Make("Canvas/SaveMeMenu", typeof(Animator), typeof(SaveMeMenuController)).GetComponent<SaveMeMenuController>();
        Make("Canvas/SaveMeMenu/Panel/Content/Time/Value", typeof(Text));
        Make("Canvas/SaveMeMenu/Panel/Content/VideoButton", typeof(Button));
        // The save-me menus and the game-over menu each start inactive until the scene controller
        // shows them.
        scene.saveMeMenu.gameObject.SetActive(false);
        scene.saveMeMenu2 = Make("Canvas/SaveMeMenu2", typeof(Animator), typeof(SaveMeMenuController2)).GetComponent<SaveMeMenuController2>();
        Make("Canvas/SaveMeMenu2/Panel/Content/Time/Value", typeof(Text));
        scene.saveMeMenu2.DiamondNumber = Make("Canvas/SaveMeMenu2/Panel/Content/Diamond", typeof(Text)).GetComponent<Text>();
        scene.saveMeMenu2.gameObject.SetActive(false);
        scene.gameOverMenu = Make("Canvas/GameOverMenu", typeof(GameOverMenuController)).GetComponent<GameOverMenuController>();
        scene.gameOverMenu.gameObject.SetActive(false);

        // Pause: buttons pressed on screen show and hide the menu.
        GameObject pause = Make("Canvas/PauseMenu", typeof(Popup), typeof(PauseMenuController));
        // The pause button lies outside the PauseMenu, so it stays usable while the menu is
        // hidden.
        ScreenButton("Canvas/PauseButton", 1860, 1020, pause.GetComponent<Popup>(), "show");
        ScreenButton("Canvas/PauseMenu/Resume", 960, 640, pause.GetComponent<Popup>(), "hide");
        ScreenButton("Canvas/PauseMenu/Restart", 960, 540, scene, "resetGame");
        ScreenButton("Canvas/PauseMenu/Home", 960, 440, scene, "toStartMenu");
        // Deactivating the menu after its children are built hides Resume, Restart and Home along
        // with it.
        pause.SetActive(false);
        Rect(Make("Canvas/GuideButton", typeof(GuideButton)), 1760, 1020, 80, 80);

        // The tutorial: one step active at a time among the guide's children.
        GamePlayGuideController guide = Make("Canvas/Guide", typeof(GamePlayGuideController)).GetComponent<GamePlayGuideController>();
        // The guide reuses the ItemPanelButton built above, reached through its path.
        guide.itemPanelButton = Make("Canvas/ItemPanelButton").GetComponent<ItemPanelButton>();
        guide.aimGuide = Make("Canvas/Guide/AimGuide", typeof(AimingGuideController)).GetComponent<AimingGuideController>();
        guide.boomGuide = Make("Canvas/Guide/BoomGuide", typeof(BoomGuideController)).GetComponent<BoomGuideController>();
        // The boom guide loads the "Boom" prefab registered in MatchScenes.
        guide.boomGuide.boomPrefab = Resources.Load<BoomController>("Boom");
        guide.superDamageGuide = Make("Canvas/Guide/SuperDamageGuide", typeof(SuperDamageGuideController)).GetComponent<SuperDamageGuideController>();
        GameObject hint = Make("Canvas/Guide/SuperDamageGuide/View", typeof(Popup));
        guide.superDamageGuide.superDamageGuideView = hint.transform;
        guide.superDamageGuide.closeTouch = Rect(Make("Canvas/Guide/SuperDamageGuide/View/Close", typeof(RectTransformTouch)), 960, 300, 200, 100).GetComponent<RectTransformTouch>();
        // The Close touch hides the hint's own Popup.
        guide.superDamageGuide.closeTouch.onClicked.AddPersistentListener(hint.GetComponent<Popup>(), "hide");
        hint.SetActive(false);
        // Every step under Guide starts inactive, so no tutorial step shows until the controller
        // activates one.
        foreach (Transform step in guide.transform) step.gameObject.SetActive(false);
        // The Congratulation view lies outside Guide, so the loop above does not reach it and it
        // is hidden separately.
        guide.congratulationView = Make("Canvas/Congratulation").transform;
        guide.congratulationView.gameObject.SetActive(false);
    }

    static void TwoPlayer()
    {
        ScreenCamera();
        GameObject canvas = Rect(Make("Canvas", typeof(Canvas), typeof(TwoPlayerSceneController)), 960, 540, 1920, 1080);
        // The left side is players[0] and the right side is players[1].
        canvas.GetComponent<TwoPlayerSceneController>().players = new[]
        {
            TwoPlayerSide("Canvas/Left", 300, "TPLeft", "StickmanA", 480),
            TwoPlayerSide("Canvas/Right", 1620, "TPRight", "StickmanB", 1440),
        };
    }

    // One side of the two-player match: its archer and the drag console over its half of the screen.
    static StickmanUpdater TwoPlayerSide(string path, float x, string armorKey, string layer, float consoleX)
    {
        // Both sides use the first weapon in the table.
        StickmanUpdater updater = Rect(Make(path + "/Stickman", typeof(StickmanUpdater)), x, 330, 100, 200).GetComponent<StickmanUpdater>();
        updater.stickmanName = weaponPrefabs[0].name;
        updater.armorKey = armorKey;
        // The side's layer comes from the layer name registered in Register. For example,
        // "StickmanB" gives layer 11.
        updater.gameObject.layer = LayerMask.NameToLayer(layer);
        // The side at x 1620 is mirrored so that it faces left.
        if (x > 960) updater.transform.localScale = new Vector3(-1, 1, 1);
        // Each drag console is 960 wide. Centred at 480 it covers x 0 to 960; centred at 1440 it
        // covers x 960 to 1920.
        Rect(Make(path + "/DragConsole", typeof(DragConsoleController)), consoleX, 540, 960, 1080).GetComponent<DragConsoleController>().stickmanUpdater = updater;
        return updater;
    }

    static void WeaponTrial()
    {
        ScreenCamera();
        Make("Ads", typeof(ShowAds));
        GameObject canvas = Rect(Make("Canvas", typeof(Canvas), typeof(TrialSceneController)), 960, 540, 1920, 1080);
        TrialSceneController scene = canvas.GetComponent<TrialSceneController>();
        scene.playerPrefab = MatchPlayer("Canvas/Player", 300, 330).transform;
        MatchSpawner("Canvas/AutomaticSpawn", 1500, 330, false);
        scene.weaponGameComplete = Make("Canvas/WeaponTrialComplete", typeof(TrialGameCompleteController)).GetComponent<TrialGameCompleteController>();
        // One image a weapon, inactive until the trial end screen shows the tried one.
        SetCount(scene.weaponGameComplete, "weaponsAnimation", weaponPrefabs.Length);
        for (int i = 0; i < weaponPrefabs.Length; i++)
        {
            scene.weaponGameComplete.weaponsAnimation[i] = Make("Canvas/WeaponTrialComplete/weaponsAnimation (" + i + ")").transform;
            scene.weaponGameComplete.weaponsAnimation[i].gameObject.SetActive(false);
        }
        scene.weaponGameComplete.gameObject.SetActive(false);
        scene.characterGameComplete = Make("Canvas/CharacterTrialComplete", typeof(TrialCharacterGameCompleteController)).GetComponent<TrialCharacterGameCompleteController>();
        scene.characterGameComplete.gameObject.SetActive(false);
        Rect(Make("Canvas/Coin", typeof(CoinController)), 1500, 1020, 200, 60);
        Make("Canvas/Coin/Value", typeof(Text));
        Rect(Make("Canvas/Diamond", typeof(DiamondController)), 1700, 1020, 200, 60);
        Make("Canvas/Diamond/Number", typeof(Text));
    }

    // ---- parts shared with the online matches ----

    /// The player: an inactive template the scene controller clones; "Stickman" builds the
    /// character, "StickmanMovePoint" holds its moves, "DragConsole" takes drags over the screen.
    static GameObject MatchPlayer(string path, float x, float y)
    {
        // The player root covers the full screen and holds the stickman, its move points and the
        // drag console.
        GameObject player = Rect(Make(path), 960, 540, 1920, 1080);
        StickmanUpdater updater = Rect(Make(path + "/Stickman", typeof(StickmanUpdater)), x, y, 100, 200).GetComponent<StickmanUpdater>();
        updater.gameObject.layer = LayerMask.NameToLayer("StickmanA");
        // The armor key is read from ShopArmorList.currentArmorKey when the scene is built.
        updater.armorKey = ShopArmorList.currentArmorKey;
        updater.lowHealthAlert = true;
        MovePoint(path + "/StickmanMovePoint", x, y);
        Rect(Make(path + "/DragConsole", typeof(DragConsoleController)), 960, 540, 1920, 1080).GetComponent<DragConsoleController>().stickmanUpdater = updater;
        // The player template is left inactive for the scene controller to clone.
        player.SetActive(false);
        return player;
    }

    /// An AI spawner: child 0 the inactive archer template (facing left), child 1 its move points.
    static AutomaticSpawnController MatchSpawner(string path, float x, float y, bool dieforCoin)
    {
        AutomaticSpawnController spawner = Rect(Make(path, typeof(AutomaticSpawnController)), x, y, 400, 300).GetComponent<AutomaticSpawnController>();
        GameObject template = Rect(Make(path + "/AutomaticStickman", typeof(StickmanUpdater), typeof(AutomaticStickmanController)), x, y, 100, 200);
        // A -1 x scale makes the AI face left, toward the player.
        template.transform.localScale = new Vector3(-1, 1, 1);
        template.layer = LayerMask.NameToLayer("StickmanB");
        StickmanUpdater updater = template.GetComponent<StickmanUpdater>();
        updater.dieforCoin = dieforCoin;
        // The AI controller gets the updater on its own object.
        template.GetComponent<AutomaticStickmanController>().stickmanUpdater = updater;
        template.SetActive(false);
        MovePoint(path + "/StickmanMovePoint", x, y);
        return spawner;
    }

    static void MovePoint(string path, float x, float y)
    {
        Rect(Make(path), x, y, 10, 10);
        // The move points sit 120 below and 150 above the start. For example, with y 330 they are
        // at 210 and 480.
        Rect(Make(path + "/Point0"), x, y - 120, 10, 10);
        Rect(Make(path + "/Point1"), x, y + 150, 10, 10);
    }

    /// A button pressed on screen (press and release inside it), calling method on target.
    static void ScreenButton(string path, float x, float y, Object target, string method)
    {
        ButtonLurchController button = Rect(Make(path, typeof(ButtonLurchController)), x, y, 120, 80).GetComponent<ButtonLurchController>();
        // With animateonEventTrigger false, the lurch runs from screen presses and not from event
        // triggers.
        button.animateonEventTrigger = false;
        button.LurchTransform = button.transform;
        // The click is wired as a persistent listener that calls the named method on target.
        button.onClicked.AddPersistentListener(target, method);
    }

    static void ScreenCamera()
    {
        Camera camera = MainCamera().GetComponent<Camera>();
        // A camera z of -10 keeps it in front of the canvas plane.
        camera.transform.position = new Vector3(960, 540, -10);
        // An orthographic size of 540 is half the 1080 height, so the view spans y 0 to 1080.
        camera.orthographicSize = 540;
    }

    static GameObject Rect(GameObject go, float x, float y, float width, float height)
    {
        // Rect sets the world position, while At sets a position relative to the parent.
        go.transform.position = new Vector3(x, y, 0);
        return Size(go, width, height);
    }

    static GameObject Size(GameObject go, float width, float height)
    {
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        return go;
    }

    static GameObject At(GameObject go, float x, float y)
    {
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }
}
