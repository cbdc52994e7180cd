/*
 * Builds the objects of each scene in code and wires their references by hand. Register defines
 * the enemy layer and maps scene indices to builder methods. Small helpers make named child nodes,
 * labels, buttons with an image, fill images, bars and box colliders, and the builders combine
 * them. Each builder parents everything under one root that stays inactive while fields are set
 * and is activated last, so components that read their fields on wake find them filled in.
 * Templates for cards, prizes, enemies and trees sit under a "Prefabs" node that is kept inactive
 * here.
 */
using System.IO;
using System.Linq;
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scenes: builds the objects of scenes 0, 1 and 2 and wires their fields as
/// the scene files would, under an inactive root that is then activated. No art: sprites, clips and
/// textures are blank named objects.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer index that Register names "Enemy" and that the mob and boss templates are put on.
    /// </summary>
    public const int EnemyLayer = 8;

    public static void Register()
    {
        LayerMask.DefineLayer(EnemyLayer, "Enemy");
        // Program loads index 0 first, so the loading builder runs before the menu (1) or the game
        // (2).
        Engine.RegisterScene(0, BuildLoading);
        Engine.RegisterScene(1, BuildMenu);
        Engine.RegisterScene(2, BuildGame);
    }

    static GameObject Node(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        // SetParent with worldPositionStays false keeps the following localPosition relative to
        // the parent, so x, y and z are offsets from it.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component
    {
        return Node(name, parent).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button Tap(string name, Transform parent, UnityAction onClick = null)
    {
        GameObject go = Node(name, parent);
        // Every button gets a graphic: an Image whose blank sprite bears the button's name.
        go.AddComponent<Image>().sprite = new Sprite { name = name };
        Button button = go.AddComponent<Button>();
        // Some buttons made without a listener are wired later, as Share is, and others are only
        // stored in fields.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    static Image Fill(string name, Transform parent)
    {
        Image image = Add<Image>(name, parent);
        // Starts full, so a new health or stamina bar reads 1 until something changes it.
        image.fillAmount = 1f;
        return image;
    }

    static Bar BarOf(string name, Transform parent)
    {
        Bar bar = Add<Bar>(name, parent);
        // The bar's fill image lives on the bar's own object, not on a child.
        bar.fillImage = bar.gameObject.AddComponent<Image>();
        return bar;
    }

    static BoxCollider Box(GameObject go, float height = 1f)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        // Centering at half the height puts the box's bottom at the object's origin: height 2
        // gives a center of 1, spanning y 0 to 2.
        box.size = new Vector3(1, height, 1);
        box.center = new Vector3(0, height / 2, 0);
        return box;
    }

    static void BuildLoading()
    {
        GameObject root = new GameObject("Loading");
        // Inactive while the component is added, so it wakes only when its tree is complete.
        root.SetActive(false);
        Add<LoadingManager>("LoadingManager", root.transform);
        root.SetActive(true);
    }

    static void BuildGame()
    {
        GameObject root = new GameObject("Game");
        root.SetActive(false);
        Transform r = root.transform;
        Add<MoneyController>("MoneyController", r);
        GameManager game = Add<GameManager>("GameManager", r);
        GameObject hud = Node("GameHUD", r), pause = Node("PauseMenu", r), shop = Node("ShopMenu", r);
        // Both money labels, one on the HUD and one in the shop, go to the manager together.
        game.moneyText = new[] { Label("Money", hud.transform), Label("ShopMoney", shop.transform) };
        game.noMoneyPanel = Node("NoMoneyPanel", r);
        // The no-money panel starts hidden.
        game.noMoneyPanel.SetActive(false);
        // The lambdas pass PauseButton its flag: true from "Pause", false from "Resume".
        Tap("Pause", hud.transform, () => game.PauseButton(true));
        Tap("Shop", hud.transform, game.OpenShop);
        Tap("Resume", pause.transform, () => game.PauseButton(false));
        Tap("Menu", pause.transform, game.OpenMenu);
        // Names such as "Restart" and "Pause" repeat across screens. FindButton takes only
        // tappable buttons, so the copy on an active screen is found, or the first in
        // Engine.Objects order if several are active.
        Tap("Restart", pause.transform, game.RestartGame);
        Tap("CloseShop", shop.transform, game.CloseShop);
        game.panels.Add(new GamePanel { state = MenuState.Game, gameObjects = new[] { hud } });
        // Only the pause panel sets a time scale, and it sets zero.
        game.panels.Add(new GamePanel { state = MenuState.Pause, gameObjects = new[] { pause }, timeScale = 0f });
        game.panels.Add(new GamePanel { state = MenuState.Shop, gameObjects = new[] { shop } });
        root.SetActive(true);
    }

    static void BuildMenu()
    {
        GameObject root = new GameObject("Menu");
        root.SetActive(false);
        Transform r = root.transform;
        GameObject prefabs = Node("Prefabs", r);
        // Templates built under this inactive node never wake here, and Commands cannot find or
        // click them, since they are not active in the hierarchy.
        prefabs.SetActive(false);

        // Saved progress first: the shops, the money and the hero read it when they wake.
        SaveManager save = Add<SaveManager>("SaveManager", r);
        save.saveCell = ScriptableObject.CreateInstance<SaveCell>();
        // FromJsonOverwrite fills the fresh asset from the file in streaming assets. If the file
        // is missing, ReadAllText throws and building stops with the root still inactive.
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "SaveCell.json")), save.saveCell);

        SoundManager sound = Add<SoundManager>("SoundManager", r);
        // Only these four states get music: Game plays "battle_music" and the other three
        // "menu_music".
        foreach (MenuState state in new[] { MenuState.FirstScreen, MenuState.Shop, MenuState.Game, MenuState.WinLose })
        {
            sound.musicForPanel.Add(new PanelMusic { state = state, clip = new AudioClip { name = state == MenuState.Game ? "battle_music" : "menu_music" } });
        }
        foreach (SoundType type in System.Enum.GetValues(typeof(SoundType)))
        {
            // One entry per SoundType value, with a blank clip named after the value in lower
            // case.
            sound.soundsForGame.Add(new Sounds { type = type, clip = new AudioClip { name = type.ToString().ToLower() } });
        }
        sound.musicSource = Add<AudioSource>("MusicSource", sound.transform);
        // Two general sources plus one for the player's one-shot sounds, all children of the sound
        // manager.
        sound.soundSources = new[] { Add<AudioSource>("SoundSource1", sound.transform), Add<AudioSource>("SoundSource2", sound.transform) };
        sound.playerOneShotSoundSource = Add<AudioSource>("PlayerSound", sound.transform);

        Add<MoneyController>("MoneyController", r);
        Add<BotsStatsLoader>("BotsStatsLoader", r);
        QuestController quests = Add<QuestController>("QuestController", r);
        MinimapController minimap = Add<MinimapController>("MinimapController", r);
        // The minimap's camera is a child of its controller; the boss mark is a bare node.
        minimap.mapCamera = Add<Camera>("MinimapCamera", minimap.transform).transform;
        minimap.bossMark = Node("BossMark", minimap.transform);

        GameObject cameraObject = Node("Main Camera", r, 0, 3, -6);
        // Tagged MainCamera so that Camera.main finds it.
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<AudioListener>();
        SmoothFollow follow = cameraObject.AddComponent<SmoothFollow>();
        CamChanger camChanger = cameraObject.AddComponent<CamChanger>();
        // The changer drives the follow script on the same camera; its targets are set once the
        // hero exists.
        camChanger.smoothFollow = follow;

        // The interface.
        GameObject canvas = Node("Canvas", r);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        Transform c = canvas.transform;
        GameObject first = Node("FirstScreen", c), shopScreen = Node("ShopScreen", c), gameScreen = Node("GameScreen", c),
            pauseScreen = Node("PauseScreen", c), questScreen = Node("QuestScreen", c), loseScreen = Node("LoseScreen", c);
        // Created before the buttons, so its methods can be bound as listeners below.
        MenuManager menu = Add<MenuManager>("MenuManager", r);

        Tap("Play", first.transform, menu.OpenShop);
        Tap("Quests", first.transform, menu.OpenQuests);
        Tap("MoreGames", first.transform, menu.SendMoreGames);
        Tap("RateGame", first.transform, menu.SendRateGame);
        SendFlurryEvent share = Tap("Share", first.transform).gameObject.AddComponent<SendFlurryEvent>();
        // The lambda captures the component, so clicking Share passes "Tap Share MM" to its
        // SetStringEvent.
        share.GetComponent<Button>().onClick.AddListener(() => share.SetStringEvent("Tap Share MM"));

        GameObject settings = Node("SettingsPanel", first.transform);
        SoundPanel soundPanel = settings.AddComponent<SoundPanel>();
        SettingsManager settingsManager = settings.AddComponent<SettingsManager>();
        // The chained assignments give the sound panel and the settings manager the same slider
        // objects, so a change through one is seen by both.
        soundPanel.SoundSlider = settingsManager.soundSlider = Add<Slider>("SoundSlider", settings.transform);
        soundPanel.MusicSlider = settingsManager.musicSlider = Add<Slider>("MusicSlider", settings.transform);
        soundPanel.SoundButton = Tap("SoundButton", settings.transform);
        // These are the Images made by Tap, so swapping their sprite restyles the buttons
        // themselves.
        soundPanel.SoundButtonImage = soundPanel.SoundButton.image;
        soundPanel.MusicButton = Tap("MusicButton", settings.transform);
        soundPanel.MusicButtonImage = soundPanel.MusicButton.image;
        soundPanel.SoundOn = new Sprite { name = "sound_on" };
        soundPanel.SoundOff = new Sprite { name = "sound_off" };
        soundPanel.MusicOn = new Sprite { name = "music_on" };
        soundPanel.MusicOff = new Sprite { name = "music_off" };
        sound.soundPanel = soundPanel;

        LicenseManager license = Add<LicenseManager>("LicenseManager", first.transform);
        license.LicensePanel = Node("LicensePanel", first.transform);
        // The label and the licence text are each shared by the licence manager and the sound
        // panel.
        license.licenseText = soundPanel.licenseText = Label("LicenseText", license.LicensePanel.transform);
        license.license = soundPanel.license = "Sounds, fonts and models are used under the licences of their authors.";
        license.OpenLicenseButton = Tap("License", first.transform, () => license.ViewLicense(true));
        Tap("CloseLicense", license.LicensePanel.transform, () => license.ViewLicense(false));

        // The shops.
        Transform s = shopScreen.transform;
        ShopHeaderButtons tabs = Add<ShopHeaderButtons>("Tabs", s);
        WeaponShop weaponShop = Add<WeaponShop>("WeaponShop", s);
        CharacteristicsShop upgradeShop = Add<CharacteristicsShop>("UpgradeShop", s);
        SkinsShop skinsShop = Add<SkinsShop>("SkinShop", s);
        TotemShop totemShop = Add<TotemShop>("BoosterShop", s);
        // The four arrays run in parallel by index: for i of 2, SkinShop gets ShopType.SKINS, mode
        // OnlyMenu, a child "SkinShopPanel" and the tab "SkinsTab".
        Shop[] shops = { weaponShop, upgradeShop, skinsShop, totemShop };
        string[] tabNames = { "WeaponsTab", "UpgradesTab", "SkinsTab", "BoostersTab" };
        ShopType[] types = { ShopType.WEAPON, ShopType.CHARACTERISTICS, ShopType.SKINS, ShopType.TOTEMS };
        ShopPanelMode[] modes = { ShopPanelMode.Everywhere, ShopPanelMode.Everywhere, ShopPanelMode.OnlyMenu, ShopPanelMode.OnlyGame };
        tabs.buttons = new ShopButton[shops.Length];
        for (int i = 0; i < shops.Length; i++)
        {
            shops[i].shopType = types[i];
            shops[i].panelMode = modes[i];
            // shops[i].name is the name of the shop's object as given to Add.
            shops[i].shopPanel = Node(shops[i].name + "Panel", shops[i].transform);
            ShopButton tab = Tap(tabNames[i], tabs.transform).gameObject.AddComponent<ShopButton>();
            tab.shopType = types[i];
            tab.buttonOn = new Sprite { name = "tab_on" };
            tab.buttonOff = new Sprite { name = "tab_off" };
            tabs.buttons[i] = tab;
        }

        weaponShop.sheetName = "weapons";
        // A 256 by 256 render texture with a 16-bit depth buffer.
        weaponShop.exampleTexture = new RenderTexture(256, 256, 16, RenderTextureFormat.ARGB32);
        // Three weapons, each with a blank sprite named in lower case, such as "sword".
        weaponShop.weapons = new[] { "Sword", "Axe", "Hammer" }.Select(n => new WeaponPrefabs { name = n, weaponSprite = new Sprite { name = n.ToLower() } }).ToArray();
        weaponShop.rootWindowTransform = Node("WeaponCards", weaponShop.shopPanel.transform).AddComponent<RectTransform>();
        // The grid layout on the card root arranges any cards placed under it.
        weaponShop.rootWindowTransform.gameObject.AddComponent<GridLayoutGroup>();
        // The weapon card template lives under Prefabs, with three blank sprites for its price
        // button.
        ShopItemPanel card = Add<ShopItemPanel>("WeaponCard", prefabs.transform);
        card.itemImage = Add<Image>("ItemImage", card.transform);
        card.ItemNameText = Label("ItemName", card.transform);
        card.PriceButton = Tap("PriceButton", card.transform);
        card.PriceText = Label("Price", card.PriceButton.transform);
        card.damageBar = BarOf("DamageBar", card.transform);
        card.mobilityBar = BarOf("MobilityBar", card.transform);
        card.ChangedSprite = Node("InHand", card.transform);
        card.GoldImage = Node("GoldIcon", card.transform);
        card.changedSprite = new Sprite { name = "button_in_hand" };
        card.standartSprite = new Sprite { name = "button_price" };
        card.boughtedSprite = new Sprite { name = "button_equip" };
        weaponShop.shopItemPrefab = card;

        upgradeShop.sheetName = "characteristics";
        upgradeShop.sheetCharacteristicsPricesName = "characteristics_prices";
        // Each ability gets its own entry: "HEALTH" yields a "HEALTHUpgrade" object, a label
        // reading HEALTH, a level bar and an "UpgradeHEALTH" button wired to TapToUpgrade.
        upgradeShop.AbilityShopItems = new[] { "HEALTH", "ENDURANCE", "DAMAGE", "LUCK" }.Select(n =>
        {
            UpgradableAbility ability = Add<UpgradableAbility>(n + "Upgrade", upgradeShop.shopPanel.transform);
            ability.abilityTypeName = n;
            ability.nameText = Label("AbilityName", ability.transform, n);
            ability.bar = BarOf("LevelBar", ability.transform);
            ability.buyButton = Tap("Upgrade" + n, ability.transform, ability.TapToUpgrade).gameObject;
            ability.priceText = Label("UpgradePrice", ability.transform);
            return ability;
        }).ToArray();

        skinsShop.sheetName = "skins";
        skinsShop.ExampleTexture = new RenderTexture(256, 256, 16, RenderTextureFormat.ARGB32);
        skinsShop.rootWindowTransform = Node("SkinCards", skinsShop.shopPanel.transform).AddComponent<RectTransform>();
        // The previews hang 100 units below the root; each has a camera child that starts
        // inactive.
        GameObject previews = Node("SkinPreviews", r, 0, -100, 0);
        skinsShop.Skins = new[] { "Warrior", "Viking", "Samurai" }.Select(n =>
        {
            GameObject preview = Node(n + "Preview", previews.transform);
            Node(n + "PreviewCamera", preview.transform).AddComponent<Camera>().gameObject.SetActive(false);
            return new SkinsPrefabs { name = n, prefab = preview };
        }).ToArray();
        SkinItemPanel skinCard = Add<SkinItemPanel>("SkinCard", prefabs.transform);
        // Skin cards show a RawImage where weapon cards use an Image.
        skinCard.itemImage = Add<RawImage>("Preview", skinCard.transform);
        skinCard.ItemNameText = Label("SkinName", skinCard.transform);
        skinCard.PriceButton = Tap("PriceButton", skinCard.transform);
        skinCard.PriceText = Label("Price", skinCard.PriceButton.transform);
        skinCard.ChangedSprite = Node("Selected", skinCard.transform);
        skinCard.GoldImage = Node("GoldIcon", skinCard.transform);
        skinsShop.ShopItemPrefab = skinCard;

        totemShop.sheetName = "totems";
        // Each booster gets a "Get" button with no listener, stored as BuyButton, and a "Reward"
        // button whose lambda passes its own name: "RewardSpeed" calls BuyTotemByReward("Speed").
        totemShop.Totems = new[] { "Strength", "Speed" }.Select(n =>
        {
            Totem totem = Add<Totem>(n + "Booster", totemShop.shopPanel.transform);
            totem.TotemName = n;
            Label("BoosterName", totem.transform, n);
            totem.BuyButton = Tap("Get" + n, totem.transform);
            totem.BoughtedObject = Node(n + "Active", totem.transform);
            totem.AmountBar = Add<Slider>(n + "Time", totem.transform);
            Tap("Reward" + n, totem.transform, () => totemShop.BuyTotemByReward(n));
            return totem;
        }).ToArray();

        HealthPotionShop potionShop = Add<HealthPotionShop>("PotionShop", s);
        potionShop.sheetName = "add_stats";
        // The potion shop counts kills through the quest controller.
        potionShop.killsCounter = quests;
        potionShop.PotionNumberText = Label("PotionCount", potionShop.transform);
        potionShop.PriceText = Label("PotionPrice", potionShop.transform);
        potionShop.BuyButton = Tap("BuyPotion", potionShop.transform);

        menu.moneyText = new[] { Label("Money", first.transform), Label("ShopMoney", s) };
        Tap("FreeMoney", s, menu.GetRewardFreeMoney);
        // Start, CloseShop and BackToGame are kept in variables so the shop controller below can
        // receive their objects.
        Button start = Tap("Start", s, menu.StartGame), closeShop = Tap("CloseShop", s, menu.CloseShop), closeShopGame = Tap("BackToGame", s, menu.CloseShopFromGame);

        // The game's HUD and the other screens.
        GameIntreface hud = Add<GameIntreface>("Interface", c);
        // The assignment inside the parentheses stores the HUD node in gamePanel and also yields
        // its transform for the children below.
        Transform g = (hud.gamePanel = Node("HUD", gameScreen.transform)).transform;
        hud.healthBar = Fill("HealthBar", g);
        hud.staminaBar = Fill("StaminaBar", g);
        hud.healthPotionText = Label("Potions", g);
        hud.eventText = Label("EventText", g);
        hud.attackButton = Tap("Attack", g);
        hud.FocusButton = Tap("Focus", g);
        Tap("Pause", g, () => menu.PauseButton(true));
        Tap("ShopFromGame", g, menu.OpenShopFromGame);
        Tap("Camera", g, camChanger.ChangeCam);
        QuestInterface questInterface = Add<QuestInterface>("QuestInterface", c);
        questInterface.taskBossText = Label("BossTask", g);
        questInterface.killsText = Label("Kills", questScreen.transform);
        quests.QuestInterface = questInterface;
        Tap("CloseQuests", questScreen.transform, menu.CloseQuests);
        // The HUD timers are made from the boosters just built, so each carries the same
        // TotemName: "Strength" gets "StrengthTimer".
        hud.TotemItems = totemShop.Totems.Select(t =>
        {
            TotemItem item = Add<TotemItem>(t.TotemName + "Timer", g);
            item.TotemName = t.TotemName;
            item.BoostSlider = Fill(t.TotemName + "Fill", item.transform);
            item.BoostText = Label(t.TotemName + "Seconds", item.transform);
            return item;
        }).ToArray();
        AdditionalControls controls = Add<AdditionalControls>("MoveControls", g);
        // Only the forward button sets forward; the backward one keeps the default.
        Add<ControlsButton>("Forward", controls.transform).forward = true;
        Add<ControlsButton>("Backward", controls.transform);

        Tap("Resume", pauseScreen.transform, () => menu.PauseButton(false));
        Tap("Quests", pauseScreen.transform, menu.OpenQuests);
        Tap("MainMenu", pauseScreen.transform, menu.OpenMenu);
        Tap("Restart", pauseScreen.transform, menu.RestartGame);
        Tap("MoreGames", pauseScreen.transform, menu.SendMoreGames);
        Tap("RateGame", pauseScreen.transform, menu.SendRateGame);

        hud.LosePanel = Add<WinLosePanel>("LosePanel", loseScreen.transform);
        hud.LosePanel.HealthPotionText = Label("LostPotions", hud.LosePanel.transform);
        hud.LosePanel.MoneyText = Label("LostGold", hud.LosePanel.transform);
        Tap("Continue", loseScreen.transform, menu.ContinueGame);
        Tap("DeleteAllAndContinue", loseScreen.transform, menu.DeleteAllAndContinue);
        Tap("Restart", loseScreen.transform, menu.RestartGame);
        Tap("MainMenu", loseScreen.transform, menu.OpenMenu);

        menu.loadingPanel = Node("LoadingPanel", c);
        Label("LoadingText", menu.loadingPanel.transform, "LOADING");
        menu.noMoneyPanel = Node("NoMoneyPanel", c);
        menu.noMoneyPanel.SetActive(false);
        Tap("GetReward", menu.noMoneyPanel.transform, menu.GetRewardNoMoneyPanel);
        Tap("CloseNoMoney", menu.noMoneyPanel.transform, () => menu.noMoneyPanel.SetActive(false));
        // One panel per menu state, each showing one screen; Pause and Quest set a time scale of
        // zero.
        menu.panels.Add(new Panel { state = MenuState.FirstScreen, gameObjects = new[] { first } });
        menu.panels.Add(new Panel { state = MenuState.Shop, gameObjects = new[] { shopScreen } });
        menu.panels.Add(new Panel { state = MenuState.Game, gameObjects = new[] { gameScreen } });
        menu.panels.Add(new Panel { state = MenuState.Pause, gameObjects = new[] { pauseScreen }, timeScale = 0f });
        menu.panels.Add(new Panel { state = MenuState.Quest, gameObjects = new[] { questScreen }, timeScale = 0f });
        menu.panels.Add(new Panel { state = MenuState.WinLose, gameObjects = new[] { loseScreen } });

        ShopControllerNew shopController = Add<ShopControllerNew>("ShopController", r);
        shopController.shopButtons = tabs;
        shopController.shops = shops;
        shopController.healthPotionShop = potionShop;
        // The down-panel list holds the menu shop's Start and CloseShop; the game-panel list holds
        // only BackToGame.
        shopController.DownPanelButtons = new[] { start.gameObject, closeShop.gameObject };
        shopController.GamePanelButtons = new[] { closeShopGame.gameObject };
        shopController.BuyHealthPotionButton = potionShop.BuyButton.gameObject;

        // The hero, after the shops: its weapon goes into the saved weapon slots.
        vGameController gameController = Add<vGameController>("GameController", r);
        gameController.spawnPoint = Node("SpawnPoint", r).transform;
        GameObject heroObject = Node("Hero", r);
        vThirdPersonController hero = heroObject.AddComponent<vThirdPersonController>();
        vMeleeManager heroMelee = heroObject.AddComponent<vMeleeManager>();
        PlayerStatManager stats = heroObject.AddComponent<PlayerStatManager>();
        heroObject.AddComponent<vLockOn>();
        Box(heroObject, 2f);
        heroObject.AddComponent<PlayerTriggerCollider>();
        heroObject.AddComponent<PlayerItemChecker>();
        AnimatorManager animatorManager = heroObject.AddComponent<AnimatorManager>();
        gameController.currentController = hero;
        stats.playerMeleeManager = heroMelee;
        // Holder names match the shop's weapon names; each holds one melee weapon that starts
        // inactive.
        foreach (string weaponName in new[] { "Sword", "Axe", "Hammer" })
        {
            PlayerWeapon weapon = Add<PlayerWeapon>(weaponName + "Holder", heroObject.transform);
            weapon.weaponName = weaponName;
            weapon.meleeWeapon = new[] { Add<vMeleeWeapon>(weaponName, weapon.transform) };
            weapon.meleeWeapon[0].gameObject.SetActive(false);
        }
        animatorManager.PersonController = hero;
        // One animator per skin, named in upper case: the "Warrior" skin gives "WARRIOR", with its
        // animator on "WarriorModel".
        animatorManager.animators = skinsShop.Skins.Select(skin => new ModelAnimator { name = skin.name.ToUpper(), animator = Add<Animator>(skin.name + "Model", heroObject.transform) }).ToArray();
        Transform cameraPoint = Node("CameraPoint", heroObject.transform, 0, 1.6f, 0).transform;
        // The camera targets are the hero itself and a point 1.6 units above it.
        camChanger.targets = new[] { heroObject.transform, cameraPoint };

        PlayerController player = Add<PlayerController>("PlayerController", r);
        player.personController = hero;
        player.gameInterface = hud;
        player.ShopController = shopController;
        player.playerStatManager = stats;
        player.gameController = gameController;
        player.minimapCtrl = minimap;

        BonusCounter bonuses = Add<BonusCounter>("BonusCounter", r);
        bonuses.Interface = hud;
        // The heal effect goes in the bonus list with 2 seconds; gold and potion pickups go in the
        // adds list with 1 second each.
        bonuses.BonusEffectList.Add(new BonusEffect { type = PrizeType.HEALTH_POTION, particle = Add<ParticleSystem>("HealEffect", bonuses.transform), time = 2f });
        bonuses.AddsEffectList.Add(new BonusEffect { type = PrizeType.GOLD, particle = Add<ParticleSystem>("GoldEffect", bonuses.transform), time = 1f });
        bonuses.AddsEffectList.Add(new BonusEffect { type = PrizeType.HEALTH_POTION, particle = Add<ParticleSystem>("PotionEffect", bonuses.transform), time = 1f });
        Tap("UsePotion", g, bonuses.UseHealthPotion);

        ChangeHeroController changeHero = Add<ChangeHeroController>("ChangeHeroController", r);
        changeHero.skinsShop = skinsShop;
        changeHero.animatorManager = animatorManager;

        // Prizes, chests and the arena.
        GameObject goldPrize = Node("GoldPrize", prefabs.transform);
        goldPrize.AddComponent<Bonus>();
        Box(goldPrize);
        GameObject potionPrize = Node("PotionPrize", prefabs.transform);
        // The gold prize keeps Bonus's default prize type; only the potion prize sets
        // HEALTH_POTION.
        potionPrize.AddComponent<Bonus>().prizeType = PrizeType.HEALTH_POTION;
        Box(potionPrize);
        GameObject potionBottle = Node("PotionBottle", prefabs.transform);
        potionBottle.AddComponent<HealthPotion>();
        Box(potionBottle);
        ChestsController chests = Add<ChestsController>("ChestsController", r);
        chests.goldPrize = goldPrize;
        // Chests get the potion bottle, while enemies drop the potion prize.
        chests.healthPotionPrize = potionBottle;
        foreach (ChestType type in new[] { ChestType.GOLD, ChestType.HEALTH_POTION })
        {
            // The gold chest stands at x 6 and the potion chest at x -6, both at z 4.
            GameObject chestObject = Node(type == ChestType.GOLD ? "GoldChest" : "PotionChest", r, type == ChestType.GOLD ? 6 : -6, 0, 4);
            Chest chest = chestObject.AddComponent<Chest>();
            chest.type = type;
            chest.chestLid = Node("Lid", chestObject.transform, 0, 1, 0).transform;
            chest.chestLidEuler = new Vector3(-1, 0, 0);
            chest.MapMark = Node("ChestMark", chestObject.transform);
            Add<ParticleSystem>("Sparkle", chestObject.transform);
            Box(chestObject);
        }

        BotsController bots = Add<BotsController>("BotsController", r);
        bots.gameInterface = hud;
        bots.questController = quests;
        bots.playerTransform = heroObject.transform;
        bots.waypointArea = Add<vWaypointArea>("WaypointArea", r);
        // Four rings of eight waypoints, 32 in all, one every 45 degrees: radius 10 with i of 1
        // lands near (7.07, 0, 7.07).
        foreach (float radius in new[] { 10f, 25f, 32f, 60f })
        {
            for (int i = 0; i < 8; i++)
            {
                float angle = i * Mathf.Deg2Rad * 45f;
                GameObject point = Node("Waypoint", bots.waypointArea.transform, radius * (float)System.Math.Cos(angle), 0, radius * (float)System.Math.Sin(angle));
                bots.waypointArea.waypoints.Add(point.AddComponent<vWaypoint>());
            }
        }
        bots.bossPointsTransform = Node("BossPoints", r).transform;
        // Three boss points, one near the center and two 45 units out.
        Node("BossPoint", bots.bossPointsTransform, 3, 0, 3);
        Node("BossPoint", bots.bossPointsTransform, 45, 0, 0);
        Node("BossPoint", bots.bossPointsTransform, 0, 0, -45);

        GameObject mob = Node("Mob", prefabs.transform);
        mob.layer = EnemyLayer;
        mob.AddComponent<v_AIController>();
        // Mobs drop gold with chance 0.5, valued 5 to 15, and a potion with chance 0.2.
        Enemy(mob, "Claws", "Wolf", new BotPrize { type = PrizeType.GOLD, Prefab = goldPrize, chance = 0.5f, minValue = 5, maxValue = 15 },
            new BotPrize { type = PrizeType.HEALTH_POTION, Prefab = potionPrize, chance = 0.2f });
        // The mob template is handed over as its vCharacter component, the boss below as a
        // GameObject.
        bots.mobsPrefabs = new vCharacter[] { mob.GetComponent<vCharacter>() };
        GameObject boss = Node("Boss", prefabs.transform);
        boss.layer = EnemyLayer;
        boss.AddComponent<EnemyBot>();
        Add<Animator>("BossModel", boss.transform);
        // The boss drops gold with chance 1, valued 50 to 100.
        Enemy(boss, "Club", "Troll", new BotPrize { type = PrizeType.GOLD, Prefab = goldPrize, chance = 1f, minValue = 50, maxValue = 100 });
        BossNameUI bossName = Add<BossNameUI>("BossLabel", boss.transform);
        bossName.BossNameText = Label("BossName", bossName.transform);
        bots.bossesPrefabs = new[] { boss };

        AdsControl ads = Add<AdsControl>("AdsControl", r);
        ads.menuManager = menu;
        AdsActivator activator = Add<AdsActivator>("AdsActivator", r);
        GameObject banner = Node("AdBanner", activator.transform);
        // The banner starts hidden; the activator holds it in its list.
        banner.SetActive(false);
        activator.ads = new[] { banner };

        GameObject tree = Node("Tree", prefabs.transform);
        LoadingPrefabs forest = Add<LoadingPrefabs>("Forest", r);
        forest.prefabs = tree;
        forest.numbersInOneFrame = 2;
        forest.pauseBetweenInstantiate = 0.1f;
        for (int i = 0; i < 5; i++)
        {
            // Five tree points at z 10 and x -20, -23, -26, -29 and -32, each scaled to twice the
            // height.
            Node("TreePoint", forest.transform, -20 - 3 * i, 0, 10).transform.localScale = new Vector3(1, 2, 1);
        }

        GameObject crate = Node("Crate", r, 3, 0, -5);
        crate.AddComponent<Breakeable>();
        Box(crate);

        AnimationsHelper animated = Add<AnimationsHelper>("AnimatedMob", r);
        Add<Animator>("AnimatedMobModel", animated.transform);
        GameObject legacyChest = Node("LegacyChest", r, 0, 0, 8);
        Chest legacy = legacyChest.AddComponent<Chest>();
        legacy.chestLid = Node("Lid", legacyChest.transform, 0, 1, 0).transform;
        legacy.chestLidEuler = new Vector3(-1, 0, 0);
        AnimationsHelper legacyHelper = legacyChest.AddComponent<AnimationsHelper>();
        Animation legacyAnimation = Add<Animation>("LegacyChestModel", legacyChest.transform);
        legacyAnimation.clip = new AnimationClip { name = "closed" };
        // Two actions: "closed" with no events, and "open" with interrupt set, a blend time of
        // 0.2, speed 2 and one event naming OpenChest on the chest's own object.
        legacyHelper.actions = new[]
        {
            new CharacterAction { name = "closed", animationName = "closed", events = new CharacterAction.AnimationEvent[0] },
            new CharacterAction { name = "open", animationName = "open", interrupt = true, blendTime = 0.2f, speed = 2f,
                events = new[] { new CharacterAction.AnimationEvent { go = legacyChest, functionName = "OpenChest" } } }
        };

        // Activation comes last, so every component in the scene wakes with its references already
        // set.
        root.SetActive(true);
    }

    /// <summary>
    /// The parts a mob and a boss share: a collider, a melee weapon, stats, prizes and a name.
    /// </summary>
    static void Enemy(GameObject enemy, string weaponName, string beastName, params BotPrize[] prizes)
    {
        // Enemies get a box 2 units tall, the same as the hero's.
        Box(enemy, 2f);
        vMeleeManager melee = enemy.AddComponent<vMeleeManager>();
        // The weapon is a child named after weaponName, such as "Claws" on the mob.
        melee.rightWeapon = Add<vMeleeWeapon>(weaponName, enemy.transform);
        enemy.AddComponent<BotStatManager>();
        // Prizes are appended, so an enemy can carry any number of them, or none.
        enemy.AddComponent<BotPrizeChance>().prizesList.AddRange(prizes);
        enemy.AddComponent<BeastName>().Name = beastName;
    }
}
