// The game's two scenes built in code: the objects, components and field values the editor would have serialized, with blank placeholders for art.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register names the two scenes; each builder creates objects, adds components and fills their
/// public fields in place, and objects that should not stay live in the scene are passed through
/// Engine.MakePrefab.
/// </summary>
public static class Scenes
{
    /// <summary>The drag panels of the two-player menu and their screen rectangles in pixels (filled by the game scene's builder).</summary>
    public static Dictionary<GameObject, (float x0, float y0, float x1, float y1)> DragPanels = new Dictionary<GameObject, (float x0, float y0, float x1, float y1)>();

    public static void Register()
    {
        Engine.RegisterScene("MainMenu", BuildMainMenu);
        Engine.RegisterScene("GameOnePlayer", BuildGame);
    }

    // ---- small builders ----
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        // SetParent with false keeps the local values, and the position is set after parenting, so
        // x and y are relative to the parent.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        // Switched off last, after parenting and placing; an object made inactive stays so even
        // when its parent is active.
        if (!active) go.SetActive(false);
        return go;
    }

    static Text Label(Transform parent, string name, string value, bool active = true)
    {
        // The Text sits on its own new object carrying the given name, so the label can be found
        // and shown by that name.
        Text t = Make(name, parent, active: active).AddComponent<Text>();
        t.text = value;
        return t;
    }

    static GameObject Button(Transform parent, string name, bool active = true)
    {
        GameObject go = Make(name, parent, active: active);
        go.AddComponent<Image>();
        return go;
    }

    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false)
    {
        BoxCollider2D c = go.AddComponent<BoxCollider2D>();
        // The size is in local units, so the box shrinks with any scaled parent, as on the
        // characters.
        c.size = new Vector2(w, h);
        c.isTrigger = trigger;
        return c;
    }

    static PlatformController Platform(string name, float x, float y, float w, float h)
    {
        GameObject go = Make(name, null, x, y);
        PlatformController pc = go.AddComponent<PlatformController>();
        pc.speed = 1;
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        Box(go, w, h);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        return pc;
    }

    static Gradient RedToGreen()
    {
        Gradient g = new Gradient();
        // Keys at 0, 0.5 and 1 run red through yellow to green, so a value of 0.25 evaluates
        // halfway between red and yellow.
        g.colorKeys = new[] { new GradientColorKey(Color.red, 0f), new GradientColorKey(Color.yellow, 0.5f), new GradientColorKey(Color.green, 1f) };
        return g;
    }

    static Sprite[] Sprites(string name, int count)
    {
        Sprite[] s = new Sprite[count];
        // The index is appended, so Sprites("bow", 5) gives bow0 to bow4.
        for (int i = 0; i < count; i++) s[i] = new Sprite(name + i);
        return s;
    }

    static void MainCamera()
    {
        GameObject go = Make("Main Camera");
        // A z of -10 puts the camera in front of the scene's objects at z 0; an orthographic size
        // of 5 shows 10 world units top to bottom.
        go.transform.localPosition = new Vector3(0, 0, -10);
        go.tag = "MainCamera";
        go.AddComponent<Camera>().orthographicSize = 5;
    }

    static GameObject HeadshotText(string name, bool active)
    {
        GameObject go = Make(name, active: active);
        go.AddComponent<Text>().text = "HEADSHOT!";
        go.AddComponent<Animator>();
        return go;
    }

    /// <summary>A thrown weapon (prefab): tagged "Arrow", a trigger box, ArrowScript and child 0 "Sprite".</summary>
    static GameObject Weapon(string name, int damage, bool playerWeapon)
    {
        // Built as a scene object, then handed to Engine.MakePrefab, whose result is what callers
        // receive.
        GameObject go = Make(name);
        go.tag = "Arrow";
        go.AddComponent<Rigidbody2D>().mass = 1;
        // A trigger box, since ArrowScript reacts to contacts only in OnTriggerEnter2D.
        Box(go, 0.3f, 0.3f, true);
        ArrowScript a = go.AddComponent<ArrowScript>();
        a.damage = damage;
        a.playerWeapon = playerWeapon;
        // Only enemy weapons get the timed destroy component, set to 6; player arrows get none.
        if (!playerWeapon) go.AddComponent<DALSAREX_destroyThisTimed>().destroyTime = 6;
        // The root keeps the name given, which ArrowScript.Stop compares with Bomb to show the
        // bomb effect.
        Make("Sprite", go.transform).AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        return Engine.MakePrefab(go);
    }

    /// <summary>
    /// A character at scale 1, then scaled by 0.375 (an enemy mirrored): weapon is "player" (the player's bow),
    /// "bow" (archer) or the thrown weapon "spear", "axe", "knife", "bomb", "shuriken", "mace".
    /// </summary>
    static GameObject Character(string name, string weapon, GameObject arrowPrefab)
    {
        // Exactly one of pc and ec is created; the other stays null, and every later branch uses
        // isPlayer or the weapon name to touch only the one that exists.
        bool isPlayer = weapon == "player";
        GameObject root = Make(name);
        PlayerControl pc = isPlayer ? root.AddComponent<PlayerControl>() : null;
        EnemyControl ec = isPlayer ? null : root.AddComponent<EnemyControl>();
        root.AddComponent<RagdollControll>();
        Animator anim = root.AddComponent<Animator>();
        root.AddComponent<Rigidbody2D>().mass = 1;
        // The root box is 2.4 by 6.4 before scaling and 0.9 by 2.4 in the world after the 0.375
        // scale; ArrowScript ignores this root box for hits.
        Box(root, 2.4f, 6.4f);

        // Each body part has its own body, box and sprite, so ArrowScript can hit and stick to a
        // single part such as Head.
        GameObject Part(string n, float y, float w, float h)
        {
            GameObject p = Make(n, root.transform, 0, y);
            p.AddComponent<Rigidbody2D>();
            Box(p, w, h);
            p.AddComponent<SpriteRenderer>().sprite = new Sprite(n);
            return p;
        }
        Part("Head", 2.4f, 1.2f, 1.2f);
        GameObject body = Part("Body", 0.4f, 1.6f, 2.8f);
        Animator bodyAnim = body.AddComponent<Animator>();
        // The arm has no body or box of its own; it hangs from Body and holds either the bow or
        // the thrown-weapon control.
        Transform arm = Make("Arm", body.transform, 0.4f, 1f).transform;
        GameObject leg = Part("leg", -2f, 1.2f, 2.4f);
        Animator legAnim = leg.AddComponent<Animator>();
        // The health bar sits 4 units above the root, and its Fill renderer becomes the control's
        // fillBar.
        SpriteRenderer fill = Make("Fill", Make("HealthBar", root.transform, 0, 4f).transform).AddComponent<SpriteRenderer>();

        if (weapon == "player" || weapon == "bow")
        {
            GameObject bowGo = Make("Bow", arm, 0.8f, 0);
            BowControl bc = isPlayer ? bowGo.AddComponent<BowControl>() : null;
            EnemyBow eb = isPlayer ? null : bowGo.AddComponent<EnemyBow>();
            bowGo.AddComponent<LineRenderer>();
            Rigidbody2D bowRB = bowGo.AddComponent<Rigidbody2D>();
            // As built, the bow's body is not simulated and its edge collider is off; both are
            // handed to the character control.
            bowRB.simulated = false;
            EdgeCollider2D edge = bowGo.AddComponent<EdgeCollider2D>();
            edge.size = new Vector2(0.2f, 2.4f);
            edge.enabled = false;
            Make("BowSprite", bowGo.transform).AddComponent<SpriteRenderer>().sprite = new Sprite("bow0");
            Transform spawn = Make("ArrowSpawnPoint", bowGo.transform).transform;
            // The three string points go top, middle, bottom; the middle one starts at the
            // finger's x of -0.3.
            Transform[] line = { Make("LineTop", bowGo.transform, 0, 1.2f).transform, Make("LineMid", bowGo.transform, -0.3f, 0).transform, Make("LineBottom", bowGo.transform, 0, -1.2f).transform };
            Transform finger = Make("Finger", bowGo.transform, -0.3f, 0).transform;
            if (isPlayer)
            {
                bc.arrowSpawnPoint = spawn; bc.lineRendPositions = line; bc.charAnimator = anim; bc.armHolder = arm; bc.finger = finger;
                bc.arrowPrefab = arrowPrefab;
                // Five arrow sprites, arrow0 to arrow4, as there are five bow sprites and five
                // weapon colours.
                bc.arrowsSprites = Sprites("arrow", 5);
                pc.bow = bc; pc.bowRB = bowRB; pc.bowCollider = edge; pc.bowHoldingArm = arm;
            }
            else
            {
                eb.arrowSpawnPoint = spawn; eb.lineRendPositions = line; eb.charAnimator = anim; eb.armHolder = arm; eb.finger = finger;
                eb.arrowPrefab = arrowPrefab;
                ec.useBow = true;
                ec.bow = eb; ec.bowRB = bowRB; ec.bowCollider = edge; ec.bowHoldingArm = arm;
            }
        }
        else
        {
            // Thrown weapons use SpearContol on the arm; for a spear thrower every workWith flag
            // stays false, and for each other kind exactly one is true.
            SpearContol sc = arm.gameObject.AddComponent<SpearContol>();
            sc.charAnimator = anim;
            sc.spearPos = Make("SpearPos", arm, 0.8f, 0).transform;
            sc.workWithAxe = weapon == "axe";
            sc.workWithKnives = weapon == "knife";
            sc.workWithBombs = weapon == "bomb";
            sc.workWithShuriken = weapon == "shuriken";
            sc.workWithMace = weapon == "mace";
            // useSpear covers spear, knife and bomb, so a knife thrower has useSpear set alongside
            // workWithKnives on its SpearContol; axe, shuriken and mace each have their own flag.
            ec.useSpear = weapon == "spear" || weapon == "knife" || weapon == "bomb";
            ec.usesAxe = weapon == "axe";
            ec.useShuriken = weapon == "shuriken";
            ec.useMace = weapon == "mace";
            // These enemies get no bow, so ec.bow, bowRB and bowCollider are left unset here; the
            // arm is still given as bowHoldingArm.
            ec.spearCtrl = sc;
            ec.bowHoldingArm = arm;
        }

        if (isPlayer)
        {
            GameObject shield = Make("Shield", root.transform);
            // The shield is a 4 by 8 trigger created active; ArrowScript.HitPlayer stops enemy
            // weapons whenever it is active.
            Box(shield, 4f, 8f, true);
            shield.AddComponent<SpriteRenderer>().sprite = new Sprite("shield");
            pc.shield = shield;
            pc.healthGrad = RedToGreen();
            pc.fillBar = fill;
            pc.bows = Sprites("bow", 5);
            pc.bowLineMat = new Material("bowLine");
            pc.trailMat = new Material("arrowTrail");
            pc.weaponColors = new[] { Color.white, Color.green, new Color(0.2f, 0.5f, 1f, 1f), new Color(0.6f, 0.2f, 0.9f, 1f), Color.yellow };
            pc.legAnimator = legAnim;
            pc.bodyAnimator = bodyAnim;
            // Scaling the root after all children are placed shrinks their offsets too: Head at
            // 2.4 ends 0.9 above the root.
            root.transform.localScale = new Vector3(0.375f, 0.375f, 0.375f);
        }
        else
        {
            ec.fillBar = fill;
            ec.legHitAnimator = legAnim;
            ec.bodyAnimator = bodyAnim;
            // A negative x mirrors the enemy, turning it toward the player, who stands on the left
            // at x -6.
            root.transform.localScale = new Vector3(-0.375f, 0.375f, 0.375f);
        }
        return root;
    }

    // ---- MainMenu ----
    static void BuildMainMenu()
    {
        MainCamera();
        // Program's show command lists the active children of root objects named Canvas, so each
        // panel under this one counts as a menu.
        Transform canvas = Make("Canvas").transform;
        GameObject menu = Make("MenuPanel", canvas);
        UIControl ui = Make("UIControl").AddComponent<UIControl>();
        ui.coinDisplay = Label(menu.transform, "CoinText", "0");
        foreach (string b in new[] { "PlayButton", "TutorialButton", "TwoPlayersButton", "ShopButton" }) Button(menu.transform, b);
        // The shop is built under the canvas but left inactive, as set at the end of BuildShop.
        BuildShop(canvas);
        GameObject daily = Make("DailyRewardPanel", canvas);
        daily.AddComponent<DailyChallangeScript>();
        Label(daily.transform, "RewardText", "Daily reward: 100 coins");
        Button(daily.transform, "CollectButton");
        BuildAudio();
    }

    static void BuildShop(Transform canvas)
    {
        GameObject go = Make("ShopPanel", canvas);
        Transform t = go.transform;
        ShopPanelScript shop = go.AddComponent<ShopPanelScript>();
        shop.powerGradient = RedToGreen();
        shop.coinDisplay = Label(t, "CoinText", "0");
        shop.powerDisplay = Label(t, "PowerText", "15");
        shop.activeTabSprite = new Sprite("tabActive");
        shop.inactiveTabSprite = new Sprite("tabInactive");
        GameObject bowTabButton = Button(t, "BowTabButton"), arrowTabButton = Button(t, "ArrowTabButton");
        shop.bowTabImage = bowTabButton.GetComponent<Image>();
        shop.arrowTabImage = arrowTabButton.GetComponent<Image>();
        shop.bowText = Label(bowTabButton.transform, "Label", "Bows");
        shop.arrowText = Label(arrowTabButton.transform, "Label", "Arrows");
        shop.bowTab = Make("BowTab", t);
        shop.arrowTab = Make("ArrowTab", t);
        // Item 0 of each list is free; bows rise by 100 and arrows by 80, so Bow3 costs 300 and
        // Arrow3 costs 240.
        shop.bowPrices = new[] { 0, 100, 200, 300, 400 };
        shop.arrowPrices = new[] { 0, 80, 160, 240, 320 };
        shop.bowItems = ShopItems(shop.bowTab.transform, "Bow", shop.bowPrices);
        shop.arrowItems = ShopItems(shop.arrowTab.transform, "Arrow", shop.arrowPrices);
        shop.noEnoughCoinsPopup = Label(t, "NotEnoughCoinsPopup", "Not enough coins", false).gameObject;
        shop.watchVieoButton = Button(t, "WatchVideoButton");
        shop.videoFinished = Label(t, "VideoFinished", "You got 100 coins", false).gameObject;
        shop.videoNotFinished = Label(t, "VideoNotFinished", "Watch the whole video to get the reward", false).gameObject;
        // Deactivated only after its children are built, so they keep their own active flags and
        // appear as set when the panel is opened, for example with open ShopPanel.
        go.SetActive(false);
    }

    /// <summary>Shop items: child 0 icon, 1 price (buy), 2 "Use", 3 "Equipped".</summary>
    static Transform[] ShopItems(Transform tab, string kind, int[] prices)
    {
        Transform[] items = new Transform[prices.Length];
        for (int i = 0; i < items.Length; i++)
        {
            // Children are created in the order icon, price, Use, Equipped, which fixes their
            // child indexes; Bow2 gets icon sprite bow2 and price 200.
            Transform item = items[i] = Make(kind + i, tab).transform;
            Make("Icon", item).AddComponent<Image>().sprite = new Sprite(kind.ToLower() + i);
            Label(item, "Price", prices[i].ToString());
            Label(item, "Use", "Use", false);
            Label(item, "Equipped", "Equipped", false);
        }
        return items;
    }

    static void BuildAudio()
    {
        GameObject go = Make("AudioManager");
        AudioManager am = go.AddComponent<AudioManager>();
        am.buttonClickSound = new AudioClip("buttonClick");
        am.gameOverSound = new AudioClip("gameOver");
        am.drawBowSound = new AudioClip("drawBow");
        am.fireArrowSound = new AudioClip("fireArrow");
        am.fireArrowSound2 = new AudioClip("fireArrow2");
        am.headshotSound = new AudioClip("headshot");
        am.enemyHitSound = new AudioClip("enemyHit");
        am.enemyKilledSound = new AudioClip("enemyKilled");
        am.powerUpCollect = new AudioClip("powerUpCollect");
        am.shopSound = new AudioClip("shop");
        am.dailyCollectSound = new AudioClip("dailyCollect");
        am.noEnoughCoinsSound = new AudioClip("noEnoughCoins");
        am.dailyRewardInPanel = new AudioClip("dailyRewardInPanel");
        am.spinSound = new AudioClip("spin");
        am.spinDoneSound = new AudioClip("spinDone");
        am.timerTickSound = new AudioClip("timerTick");
        // Both sources sit on the AudioManager object; the first gets the music clip and the
        // second is left without a clip.
        am.musicAsrc = go.AddComponent<AudioSource>();
        am.musicAsrc.clip = new AudioClip("music");
        am.effectsAsrc = go.AddComponent<AudioSource>();
    }

    // ---- GameOnePlayer (single player, tutorial and two players) ----
    static void BuildGame()
    {
        // Cleared first so the dictionary holds only this build's panels; Drag skips keys that are
        // null or inactive.
        DragPanels.Clear();
        MainCamera();
        Transform walls = Make("Walls").transform;
        // Every wall starts at the Walls origin; only its box size is set here.
        Transform Wall(string n, float w, float h) { GameObject go = Make(n, walls); Box(go, w, h); return go.transform; }

        // The player platform is at (-6, -2) and the enemy's at (6, -2), both 2 by 0.5; the
        // obstacle is a 0.4 by 3 upright at the origin between them.
        PlatformController playerPlatform = Platform("PlayerPlatform", -6, -2, 2, 0.5f);
        PlatformController enemyPlatform = Platform("EnemyPlatform", 6, -2, 2, 0.5f);
        PlatformController obstacle = Platform("Obstacle", 0, 0, 0.4f, 3);

        // Both arrows are named Arrow. ArrowScript never reads the player arrow's damage of 0,
        // using PlayerControl.damageToDeal instead; the enemy arrow's 20 applies only outside
        // multiplayer.
        GameObject playerArrow = Weapon("Arrow", 0, true);
        GameObject enemyArrow = Weapon("Arrow", 20, false);
        // Two players come from the same builder: one becomes the spawner's prefab, the other
        // stays live at (-6, -0.55).
        GameObject playerPrefab = Engine.MakePrefab(Character("Player", "player", playerArrow));
        GameObject player = Character("Player", "player", playerArrow);
        player.transform.localPosition = new Vector3(-6, -0.55f, 0);
        GameObject enemy = Character("Enemy", "bow", enemyArrow);
        enemy.transform.localPosition = new Vector3(6, -0.55f, 0);

        EnemySpawner spawner = Make("EnemySpawner").AddComponent<EnemySpawner>();
        // Every enemy kind is built and turned into a prefab; thrown-weapon kinds get a null arrow
        // prefab, since they carry no bow.
        spawner.archerPrefab = Engine.MakePrefab(Character("Archer", "bow", enemyArrow));
        spawner.spearThrowerPrefab = Engine.MakePrefab(Character("SpearThrower", "spear", null));
        spawner.axeThrowerPrefab = Engine.MakePrefab(Character("AxeThrower", "axe", null));
        spawner.knifeThrowerPrefab = Engine.MakePrefab(Character("KnifeThrower", "knife", null));
        spawner.bombThrowerPrefab = Engine.MakePrefab(Character("BombThrower", "bomb", null));
        spawner.shurikenThrowerPrefab = Engine.MakePrefab(Character("ShurikenThrower", "shuriken", null));
        spawner.maceThrowerPrefab = Engine.MakePrefab(Character("MaceThrower", "mace", null));
        // Local (6, 0.5) under a spawner at the origin, so the spawn point is on the enemy side.
        spawner.enemySpawnPos = Make("EnemySpawnPos", spawner.transform, 6, 0.5f).transform;
        spawner.previousEnemy = enemy;
        spawner.obstacle = obstacle;
        spawner.playerPlatform = playerPlatform;
        spawner.enemyPlatform = enemyPlatform;
        spawner.playerPrefab = playerPrefab;
        spawner.newPlayer = player;

        EnemyArrowControl arrows = Make("EnemyArrowControl").AddComponent<EnemyArrowControl>();
        arrows.arrowsPrefab = enemyArrow;
        // Damage per thrown weapon: spear 25, axe 30, knife 15, bomb 40, shuriken 10, mace 35;
        // enemy arrows reuse the 20-damage arrow.
        arrows.spearsPrefab = Weapon("Spear", 25, false);
        arrows.axesPrefab = Weapon("Axe", 30, false);
        arrows.knivesPrefab = Weapon("Knife", 15, false);
        arrows.bombsPrefab = Weapon("Bomb", 40, false);
        arrows.shurikenPrefab = Weapon("Shuriken", 10, false);
        arrows.macePrefab = Weapon("Mace", 35, false);
        // The enemy-side headshot text starts inactive; PlayerHeadshotText starts active, and no
        // field here refers to it, nor to Aim and SecondAim.
        arrows.headshotText = HeadshotText("HeadshotText", false);
        GameObject bombEffect = Make("BombEffect");
        bombEffect.AddComponent<SpriteRenderer>().sprite = new Sprite("explosion");
        arrows.bombEffect = bombEffect;
        HeadshotText("PlayerHeadshotText", true);
        Make("Aim").AddComponent<LineRenderer>();
        Make("SecondAim").AddComponent<LineRenderer>();

        // Collectables sit at (0, 3.5), each an inactive 0.8 trigger box;
        // ArrowScript.TakeCollectable matches a hit object against these three fields.
        CollectablesControl collectables = Make("CollectablesControl", null, 0, 3.5f).AddComponent<CollectablesControl>();
        GameObject Collectable(string n)
        {
            GameObject go = Make(n, collectables.transform);
            Box(go, 0.8f, 0.8f, true);
            go.AddComponent<SpriteRenderer>().sprite = new Sprite(n);
            go.SetActive(false);
            return go;
        }
        collectables.shieldCollectable = Collectable("ShieldCollectable");
        collectables.healthCollectable = Collectable("HealthCollectable");
        collectables.freezeCollectable = Collectable("FreezeCollectable");

        GameUIControl ui = Make("GameUIControl").AddComponent<GameUIControl>();
        ui.player = player.GetComponent<PlayerControl>();
        ui.topWall = Wall("TopWall", 20, 1);
        ui.botWall = Wall("BottomWall", 20, 1);
        ui.leftWall = Wall("LeftWall", 1, 12);
        ui.rightWall = Wall("RightWall", 1, 12);
        // Ice starts inactive at the enemy's position (6, -0.55); the heal effect starts active at
        // the player's.
        GameObject ice = Make("Ice", null, 6, -0.55f, false);
        ice.AddComponent<SpriteRenderer>().sprite = new Sprite("ice");
        ui.ice = ice;
        ui.healEffect = Make("HealEffect", null, -6, -0.55f);
        ui.healEffect.AddComponent<SpriteRenderer>().sprite = new Sprite("heal");
        // The prices are set before Item is called, which prints them on the item buttons.
        ui.healthPrice = 60;
        ui.shieldPrice = 40;
        ui.icePrice = 50;
        ui.soundOnSprite = new Sprite("soundOn");
        ui.soundOffSprite = new Sprite("soundOff");

        Transform canvas = Make("Canvas").transform;
        Transform game = (ui.gameMenu = Make("GameMenu", canvas)).transform;
        ui.scoreDisplay = Label(game, "ScoreText", "0");
        ui.coinDisplay = Label(game, "CoinText", "0");
        Button(game, "PauseButton");
        // Returns the Free label's object and hands out its Text, so freeHealth is that label, not
        // the button.
        GameObject Item(string n, int price, out Text free)
        {
            GameObject b = Button(game, n + "Button");
            Label(b.transform, "Price", price.ToString());
            free = Label(b.transform, "Free" + n, "0");
            return free.gameObject;
        }
        ui.freeHealth = Item("Health", ui.healthPrice, out ui.freeHealthDisplay);
        ui.freeShield = Item("Shield", ui.shieldPrice, out ui.freeShieldDisplay);
        ui.freeFreeze = Item("Freeze", ui.icePrice, out ui.freeFreezeDisplay);

        // Built inactive, so Drag finds no panel until this menu is active, since it tests
        // activeInHierarchy.
        Transform multi = (ui.multiplayerGameMenu = Make("MultiplayerGameMenu", canvas, active: false)).transform;
        ui.leftPlayerScoreDisplay = Label(multi, "LeftScoreText", "0");
        ui.rightPlayerScoreDisplay = Label(multi, "RightScoreText", "0");
        ui.timerDisplay = Label(multi, "TimerText", "3:00");
        Button(multi, "PauseButton");
        void DragPanel<T>(string n, float x0, float x1) where T : Component, new()
        {
            GameObject go = Button(multi, n);
            go.AddComponent<T>();
            // Rectangles are in pixels over the full height; with a width of 1920 the left panel
            // spans 0 to 960 and the right 960 to 1920, and Drag's half-open test sends an x of
            // 960 to the right panel.
            DragPanels[go] = (x0, 0, x1, Screen.height);
        }
        DragPanel<PlayerDragScript>("LeftDragPanel", 0, Screen.width / 2f);
        DragPanel<EnemyDragScript>("RightDragPanel", Screen.width / 2f, Screen.width);

        Transform pause = (ui.pauseMenu = Make("PauseMenu", canvas, active: false)).transform;
        ui.pauseMenuScoreDisplay = Label(pause, "ScoreText", "0");
        ui.soundIndicatorImage = Button(pause, "SoundButton").GetComponent<Image>();
        foreach (string b in new[] { "ResumeButton", "ReplayButton", "HomeButton" }) Button(pause, b);
        Transform pauseMulti = (ui.pauseMenuMultiplayer = Make("PauseMenuMultiplayer", canvas, active: false)).transform;
        foreach (string b in new[] { "ResumeButton", "ReplayButton", "HomeButton" }) Button(pauseMulti, b);

        Transform over = (ui.gameOverMenu = Make("GameOverMenu", canvas, active: false)).transform;
        ui.gameOverScoreDisplay = Label(over, "ScoreText", "0");
        ui.gameOverBestScoreDisplay = Label(over, "BestScoreText", "0");
        ui.watchVideoButton = Button(over, "WatchVideoButton", false);
        foreach (string b in new[] { "ReplayButton", "HomeButton" }) Button(over, b);
        Transform multiOver = (ui.multiplayerGameOverMenu = Make("MultiplayerGameOverMenu", canvas, active: false)).transform;
        ui.multiplayerLeftPlayerScore = Label(multiOver, "LeftScoreText", "0");
        ui.multiplayerRightPlayerScore = Label(multiOver, "RightScoreText", "0");
        foreach (string b in new[] { "ReplayButton", "HomeButton" }) Button(multiOver, b);

        ui.exitMenu = Label(canvas, "ExitMenu", "Leave the game?", false).gameObject;
        ui.watchVideoMenu = Label(canvas, "WatchVideoMenu", "Watch a video to continue", false).gameObject;
        ui.videoNotFinished = Label(canvas, "VideoNotFinished", "Watch the whole video to continue", false).gameObject;
        ui.tutororialMenu = Label(canvas, "TutorialMenu", "Drag back and release to shoot", false).gameObject;
        ui.tutorialDots = Make("TutorialDots", canvas, active: false);
    }
}
