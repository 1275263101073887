/*
 * Build wires one scene by hand: it creates named game objects, adds components and fills their
 * fields. It imports the two CSV tables through reflection and registers each monster prefab in
 * Resources under its name. The helpers at the end create objects, optionally parented, and Many
 * makes arrays by index. The array lengths chosen here therefore set the slot counts the game
 * scripts index by, such as 17 achievement slots, 20 bag slots and 15 boss documents.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes as the Unity editor would hold them: every object, component and value
/// the inspector fills. Sprites, clips, texts, images, animators and buttons are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Names of the Sound entries SoundManager receives, each paired with an AudioClip of the same
    /// name.
    /// </summary>
    private static readonly string[] SOUNDS = {
        "BossClear", "ButtonClick", "Buy", "KnightCriticalAttack", "KnightDead", "KnightHit", "PullOutItem",
        "Quest", "StorageFull", "Heal", "BuffCritical", "Upgrade", "Popup"
    };

    // Every prefab MonsterSpawnManager loads from Resources.
    private static readonly string[] MONSTERS = {
        "Duck", "Chicken", "Cat", "Bird", "Squirrel", "Mushroom", "Worm", "Crab", "Frog", "Goat", "SlimeSmaller",
        "Slug", "EarthSmall", "Earth", "Factory", "Machine", "Monolith", "SlimeSquare", "EarthSmaller", "Shield",
        "Scor", "Eye", "EyeBall", "Sentry", "SentryCopter", "Slime", "SlimeSmall", "Mask", "Ptero", "Hare", "Mouth",
        "Orb", "Potion", "Air", "Ball", "Beard", "Bat", "Weasel", "BatSmall", "FlySkull", "WaterSmall", "FireSmall",
        "Ghost", "Sword", "Lurker", "Dog", "Head", "Disc", "Cloud", "Moth", "Klackon", "Puddle", "Tentacle",
        "GreenWorm", "Snake", "Water", "Chest", "Mummy", "SkullSmall", "Troll", "Goblin", "Minotaur", "LizardMan",
        "Wolf", "Treant", "Orc", "Scorpion", "Spider", "RedDragon", "Gargoyle", "FireDemon", "GreenDragon", "Medusa",
        "OrcWolf"
    };

    // Item types SpriteManager holds, with DataManager's count of each.
    private static readonly (string type, int count)[] ITEMS = { ("Weapon", 100), ("Armor", 36), ("Helmet", 36), ("Accessory", 36) };

    /// <summary>
    /// Only the exact name "Story" builds the story scene; any other name, an empty one included,
    /// builds the game scene.
    /// </summary>
    public static void Build(string name)
    {
        if (name == "Story")
            BuildStory();
        else
            BuildGame();
    }

    private static void BuildStory()
    {
        // GoogleManager and DialogManager both receive the same StoryScene instance.
        var google = Add<GoogleManager>("GoogleManager");
        Add<AdvertiseManager>("AdvertiseManager");
        // The story starts before the dialog manager, an order Unity may give them too.
        var story = Add<StoryScene>("StoryScene");
        var dialog = Dialog(Add<DialogManager>("DialogManager"));
        story.dialogs = new[] { new Dialog { name = "Knight", sentences = new[] { "Where am I?", "Time to hunt." } } };
        // The notice is created inactive, so it stays out of view until something activates it, as
        // StoryScene.Hacker does.
        story.hackerNotice = Text("HackerNotice", "Hacked device").gameObject;
        story.hackerNotice.SetActive(false);
        dialog.storyScene = story;
        google.story = story;
    }

    private static void BuildGame()
    {
        Add<Camera>("Main Camera");
        Text("HudText");
        Animator("KnightHud");
        Animator("MonsterHudUI");
        Obj("BackGrounds");
        Obj("EffectPool");
        Add<TextManager>("TextManager");
        Add<StageManager>("StageManager");

        var sound = Add<SoundManager>("SoundManager");
        sound.gameObject.AddComponent<AudioSource>();
        sound.mainVolume = 1;
        sound.mainBgm = new AudioClip { name = "MainBgm" };
        sound.bossBgm = new AudioClip { name = "BossBgm" };
        sound.attackSound = Prefab("AttackSound", typeof(AudioSource));
        // The sound array goes into SoundManager's non-public sounds field through Set.
        Set(sound, "sounds", SOUNDS.Select(s => new Sound { name = s, clip = new AudioClip { name = s } }).ToArray());

        var data = Add<DataManager>("DataManager");
        // Both tables are read from a Resources folder beside the running program, so a missing
        // CSV throws while the scene is built.
        data.datasheet = LoadSheet<DataSheet>("DataSheet.csv");
        data.bossDataSheet = LoadSheet<BossDataSheet>("BossDataSheet.csv");
        // The item table stays an empty asset, and no rows are read into it.
        data.itemInfoSheet = ScriptableObject.CreateInstance<ItemInfoSheet>();

        // Makes one SpriteInfo per index of each type, 208 in all. typeName matches the strings
        // Equipment passes to GetSprite, so Armor index 5 gets the entry named and described
        // "Armor 5".
        Add<SpriteManager>("SpriteManager").sprites = ITEMS.SelectMany(item => Enumerable.Range(0, item.count).Select(i => new SpriteInfo {
            typeName = item.type, index = i, itemName = $"{item.type} {i}", description = $"{item.type} {i}", sprite = Sprite(item.type + i)
        })).ToArray();

        var itemManager = Add<ItemManager>("ItemManager");
        // Four covers, one per rank 0 to 3, because Equipment indexes itemBoxImage by rank.
        itemManager.itemBoxImage = Many(4, i => Sprite("ItemBox" + i));
        itemManager.boxPrefab = Prefab("Box", typeof(SpriteRenderer));
        itemManager.itemDropPos = Obj("ItemDropPos").transform;

        var character = Add<CharacterManager>("CharacterManager");
        character.knightPrefab = KnightPrefab();
        character.healerPrefab = Prefab("Healer", typeof(SpriteRenderer), typeof(Animator), typeof(Healer));

        var spawn = Add<MonsterSpawnManager>("MonsterSpawnManager");
        spawn.bossWarning = Animator("BossWarning");
        spawn.monsterCreatePos = Obj("MonsterCreatePos").transform;
        foreach (string monster in MONSTERS)
            Resources.Register(monster, Prefab(monster, typeof(SpriteRenderer), typeof(Animator), typeof(Monster)));

        var pool = Add<ObjectPoolManager>("ObjectPoolManager");
        pool.coinObj = Prefab("Coin", typeof(SpriteRenderer));
        pool.effects = Many(10, i => Prefab("AttackEffect" + i, typeof(SpriteRenderer)));
        pool.coinCreatePos = Obj("CoinCreatePos").transform;
        Add<BackgroundManager>("BackgroundManager").backgrounds = Many(10, i => Prefab("Background" + i, typeof(SpriteRenderer)));

        var ability = Add<AbilityManager>("AbilityManager");
        // The order follows the Effects enum: HealEffect, CriEffect, UpgradeEffect.
        ability.effectPrefabs = new[] { Prefab("HealEffect"), Prefab("CriEffect"), Prefab("UpgradeEffect") };
        // The button animators follow Upgrade: Damage, HP, HealTime.
        ability.knightButtonClick = new[] { Animator("DamageButton"), Animator("HpButton"), Animator("HealTimeButton") };
        ability.criticalButton = Add<Button>("CriticalButton");
        ability.healButton = Add<Button>("HealButton");
        ability.buffDialogText = Text("BuffDialogText");
        ability.coolTimeText = Text("BuffTimeText");

        var ui = Add<UIManager>("UIManager");
        ui.goldText = Text("GoldText");
        ui.redSpiritText = Text("RedSpiritText");
        ui.keyText = Text("KeyText");
        ui.dismantleText = Text("DismantleText");
        ui.stageText = Text("StageStepText");
        // UpdateUI indexes these by Upgrade, so levelText[0] must be DamageLevelText. cooltimeText
        // and buffImage follow Buff, KnightHeal then KnightCritical.
        ui.levelText = new[] { Text("DamageLevelText"), Text("HpLevelText"), Text("HealTimeLevelText") };
        ui.costText = new[] { Text("DamageCostText"), Text("HpCostText"), Text("HealTimeCostText") };
        ui.cooltimeText = new[] { Text("HealCoolTimeText"), Text("CriticalCoolTimeText") };
        ui.buffImage = new[] { Image("HealCoolTimeImage"), Image("CriticalCoolTimeImage") };
        // The cooldown images start empty, since WaitBuffCoolTime only adds to the fill while
        // counting down.
        foreach (var image in ui.buffImage)
            image.fillAmount = 0;
        ui.reviewButton = Obj("ReviewButton");

        var hud = Add<HudManager>("HudManager");
        hud.knightHpBar = Image("KnightHpBar");
        hud.monsterHpBar = Image("MonsterHpBar");
        Add<FloatingText>("FloatingText");
        Add<GameTip>("GameTip").tipText = Text("TipText");
        Add<MsgPopup>("MsgPopup").msgText = Text("MsgText");
        // 17 slots, one per counter of achiveList; AchiveInit and SaveAchiveData walk
        // data.achivement by the same index.
        Add<AchivementManager>("AchivementManager").achiveSlot = Many(17, i => Add<AchiveSlot>("AchiveSlot" + i));
        Add<EquipmentManager>("EquipmentManager");
        Add<Inventory>("Inventory");
        // 20 bag slots, equal to Inventory.space's default, so a full bag fills every slot.
        Add<InventoryUI>("InventoryUI").slots = Many(20, i => Image("InventorySlot" + i));
        var itemInfo = Add<ItemInfoPopup>("ItemInfoPopup");
        // The popup's texts and image are children of its object, which also carries the Animator
        // that PopupManager keeps as itemInfoPopup.
        itemInfo.nameText = Text("ItemNameText", parent: itemInfo.transform);
        itemInfo.rankText = Text("ItemRankText", parent: itemInfo.transform);
        itemInfo.descriptionText = Text("ItemDescriptionText", parent: itemInfo.transform);
        itemInfo.itemImage = Image("ItemImage", itemInfo.transform);

        // Wires the game scene's own DialogManager, separate from the story scene's.
        Dialog(Add<DialogManager>("DialogManager"));
        var tutorial = Add<TutorialManager>("TutorialManager");
        tutorial.tutorialAni = Animator("TutorialPanel");
        tutorial.tutorialText = Text("TutorialText");
        var trigger = Add<DialogTrigger>("DialogTrigger");
        trigger.dialog = new Dialog { name = "Knight", sentences = new[] { "Bones are light.", "Let's go on." } };
        // The tutorial holds a single trigger, whose dialog goes to DialogManager.StartDialog when
        // TriggerDialog runs.
        tutorial.dialogTrigger = new[] { trigger };

        var hunting = Add<HuntingManager>("HuntingManager");
        hunting.rewardSprite = Sprite("HuntReward");
        // Three hunt lines, HuntLine0 to HuntLine2, each with lineNum equal to its index, which
        // MonsterDocument passes to InsertBoss.
        hunting.huntFloor = Many(3, HuntLine);
        var document = Add<DocumentManager>("DocumentManager");
        // Fifteen of each, indexed by boss; MonsterDocument i gets index i, which selects
        // docuSprite[i] and BossDataInfoList[i].
        document.nowHunting = Many(15, i => Image("NowHunting" + i));
        document.coverBlack = Many(15, i => Image("CoverBlack" + i));
        document.monsterDocument = Many(15, i =>
        {
            var doc = Add<MonsterDocument>("MonsterDocument" + i);
            doc.index = i;
            return doc;
        });

        var popup = Add<PopupManager>("PopupManager");
        popup.docuSprite = Many(15, i => Sprite("Boss" + i));
        popup.bossLineAnimator = Many(3, i => Animator("BossLine" + i));
        // One boss index per hunt line, all starting at 0.
        popup.lineBossIndex = new int[3];
        popup.huntAnimator = Animator("HuntPopup");
        popup.documentAnimator = Animator("DocumentPopup");
        popup.huntRewardPopup = Add<RewardPopup>("HuntRewardPopup");
        // Each popup's Animator sits on the same object as its script, and its texts are children
        // of that object.
        popup.huntRewardAnimator = popup.huntRewardPopup.gameObject.AddComponent<Animator>();
        popup.huntRewardPopup.goldText = Text("HuntRewardGoldText", parent: popup.huntRewardPopup.transform);
        popup.huntRewardPopup.redSpiritText = Text("HuntRewardRedSpiritText", parent: popup.huntRewardPopup.transform);
        popup.reward = Add<BossClearReward>("BossClearRewardPopup");
        popup.bossClearRewardPopup = popup.reward.gameObject.AddComponent<Animator>();
        popup.reward.goldText = Text("BossClearGoldText", parent: popup.reward.transform);
        popup.itemInfoPopup = itemInfo.gameObject.AddComponent<Animator>();
        popup.pullOutRandomBoxAnimator = Animator("PullOutRandomBoxPopup");
        // The box image and the text are children of the pull-out popup's animator object.
        Image("ItemBox", popup.pullOutRandomBoxAnimator.transform);
        Text("PullOutItemText", parent: popup.pullOutRandomBoxAnimator.transform);
        popup.quitAnimator = Animator("QuitPopup");
        popup.reviewAnimator = Animator("ReviewPopup");
        popup.redSprite = Sprite("RedSpirit");
        popup.keySprite = Sprite("Key");
        popup.skillSprite = Sprite("Skill");
        popup.monsterDocuNameText = Text("MonsterDocuNameText");
        popup.monsterDocuSubscriptText = Text("MonsterDocuSubscriptText");
        popup.monsterDocuImage = Image("MonsterDocuImage");
        popup.showReward = Add<ShowReward>("RewardPopup");
        popup.showReward.ani = popup.showReward.gameObject.AddComponent<Animator>();
        popup.showReward.image = Image("RewardImage", popup.showReward.transform);
        popup.showReward.text = Text("RewardText", parent: popup.showReward.transform);

        Add<InputManager>("InputManager");
        Add<IAPManager>("IAPManager");
        var loadStage = Add<LoadStage>("LoadStage");
        Text("LoadStageText", parent: loadStage.transform);
        var stageAnimation = loadStage.gameObject.AddComponent<Animator>();
        // The Stage clip gets two events, ShowStage at 0 and EndStageAnimation at 2, on the object
        // that also holds LoadStage.
        stageAnimation.AddClipEvent("Stage", 0, "ShowStage");
        stageAnimation.AddClipEvent("Stage", 2, "EndStageAnimation");

        // Created last: its Start loads the save and sets everything going after the others' Start.
        var game = Add<GameController>("GameController");
        game.coinText = Text("CoinText");
        game.keyText = Text("KeyGainText");
        game.redText = Text("RedGainText");
        game.dismantleText = Text("DismantleGainText");
        game.loadStageAnimation = stageAnimation;
        game.on = Sprite("SoundOn");
        game.off = Sprite("SoundOff");
        game.image = Image("SoundButton");
        // The sound button starts with the on sprite.
        game.image.sprite = game.on;
    }

    /// <summary>
    /// Wires a DialogManager's panel, name and sentence texts and next button, and returns the same
    /// manager so calls can be nested.
    /// </summary>
    private static DialogManager Dialog(DialogManager dialog)
    {
        dialog.animator = Animator("DialogPanel");
        dialog.nameText = Text("DialogNameText");
        dialog.dialogText = Text("DialogText");
        dialog.goNextButton = Add<Button>("NextButton").gameObject;
        return dialog;
    }

    private static GameObject KnightPrefab()
    {
        // Builds the knight prefab by hand: renderer, animator, audio and Knight, with EffectPos
        // and BuffPos as children.
        var knight = new GameObject("Knight");
        knight.AddComponent<SpriteRenderer>();
        knight.AddComponent<Animator>();
        knight.AddComponent<AudioSource>();
        var script = knight.AddComponent<Knight>();
        script.endpos = Obj("EffectPos", knight.transform).transform;
        // tr_Heal and tr_cri are the same BuffPos transform.
        script.tr_Heal = script.tr_cri = Obj("BuffPos", knight.transform).transform;
        return Engine.KeepOut(knight);
    }

    private static HuntManager HuntLine(int line)
    {
        // Each line's progress, monster and boss images are children of the line's object, and
        // each line gets its own three randomMonsterImage sprites.
        var hunt = Add<HuntManager>("HuntLine" + line);
        hunt.progressTime = Image("HuntProgress" + line, hunt.transform);
        hunt.monsterImage = Image("HuntMonster" + line, hunt.transform);
        hunt.bossImages = Image("HuntBoss" + line, hunt.transform);
        hunt.ani = hunt.gameObject.AddComponent<Animator>();
        hunt.randomMonsterImage = Many(3, i => Sprite("HuntMonster" + i));
        hunt.lineNum = line;
        return hunt;
    }

    /// <summary>Imports a data table, as the editor's importer makes the sheet asset of a table.</summary>
    private static T LoadSheet<T>(string file) where T : ScriptableObject
    {
        // Makes a sheet asset holding exactly one Sheet, which is why callers read sheets[0].
        // Sheet, Param, list and sheets are all found by name, so the asset type must declare each
        // of them.
        T asset = ScriptableObject.CreateInstance<T>();
        Type sheetType = typeof(T).GetNestedType("Sheet");
        Type paramType = typeof(T).GetNestedType("Param");
        object sheet = Activator.CreateInstance(sheetType);
        var rows = (IList)sheetType.GetField("list").GetValue(sheet);
        string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", file));
        // Header cells name Param fields in any order, case included. A header with no matching
        // field gives null here, and the first row's SetValue then throws.
        var fields = lines[0].Split(',').Select(paramType.GetField).ToArray();
        foreach (string line in lines.Skip(1))
        {
            object row = Activator.CreateInstance(paramType);
            // Cells are split on every comma with no quoting, and cell i fills header column i's
            // field. Extra cells are ignored, while a line with fewer cells than the header
            // throws, a blank trailing line included.
            string[] cells = line.Split(',');
            for (int i = 0; i < fields.Length; i++)
                fields[i].SetValue(row, Convert.ChangeType(cells[i], fields[i].FieldType, CultureInfo.InvariantCulture));
            rows.Add(row);
        }
        ((IList)typeof(T).GetField("sheets").GetValue(asset)).Add(sheet);
        return asset;
    }

    private static GameObject Obj(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the root; false keeps its local position, rotation
        // and scale rather than preserving world values.
        go.transform.SetParent(parent, false);
        return go;
    }

    private static T Add<T>(string name, Transform parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

    private static Text Text(string name, string text = "", Transform parent = null)
    {
        var component = Add<Text>(name, parent);
        component.text = text;
        return component;
    }

    private static Image Image(string name, Transform parent = null) => Add<Image>(name, parent);

    private static Animator Animator(string name) => Add<Animator>(name);

    private static Sprite Sprite(string name) => new Sprite { name = name };

    private static GameObject Prefab(string name, params Type[] components)
    {
        var go = new GameObject(name);
        foreach (Type type in components)
            go.AddComponent(type);
        // Adds each listed component type in order and returns the object through Engine.KeepOut
        // rather than as created.
        return Engine.KeepOut(go);
    }

    private static T[] Many<T>(int count, Func<int, T> make) => Enumerable.Range(0, count).Select(make).ToArray();

    /// <summary>
    /// Reaches a non-public instance field by exact name on the target's runtime type; a wrong name
    /// makes GetField return null and the SetValue call throw.
    /// </summary>
    private static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
}
