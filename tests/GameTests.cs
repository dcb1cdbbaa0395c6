/*
 * One test for each thing a player does, then the rules it rests on: each goes through the scene that
 * GameScene builds, taps on its named objects and the engine's frames on game time. Every test
 * begins as a new process would, with a save file of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Each test gets its own temporary directory, and Start points persistentDataPath at it, so a
    /// save written by one test cannot be loaded by another.
    /// </summary>
    readonly string saves = Directory.CreateTempSubdirectory().FullName;
    GameObject canvas;
    /// <summary>
    /// These are looked up from the current canvas on every access, so after Start loads a new
    /// scene they refer to its components rather than to the old ones.
    /// </summary>
    GameStats gs => canvas.GetComponent<GameStats>();
    Panel panel => canvas.GetComponent<Panel>();
    Poutions po => canvas.GetComponent<Poutions>();
    EquipPanel equip => canvas.GetComponent<EquipPanel>();
    GamePlus gamePlus => canvas.GetComponent<GamePlus>();

    public GameTests() => Start();

    /// <summary>
    /// Static, so the snapshot is taken by the first Start of the run, before any test has changed
    /// a field; every later Start only restores from it.
    /// </summary>
    static List<(FieldInfo field, object value)> firstValues;

    // A start as a new process: every static field back to its first value, then the scene's first frame.
    void Start()
    {
        // Collects every static field of the game's and the engine's assemblies except constants
        // and readonly fields. Types with open generic parameters are skipped because their static
        // fields cannot be read without concrete type arguments.
        firstValues ??= typeof(GameStats).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes())
            .Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .Select(f => (f, f.GetValue(null))).ToList();
        // An array is cloned, so a test writing into it cannot alter the snapshot. Any other
        // collection comes back as a new empty instance of its type, not with its first contents.
        // All other values are set back as they are.
        foreach (var (field, value) in firstValues)
            field.SetValue(null, value is Array array ? array.Clone() : value is ICollection ? Activator.CreateInstance(value.GetType()) : value);
        // This is set ahead of GameScene.Load, so this test's directory is already in place when
        // the scene is built.
        Application.persistentDataPath = saves;
        // A fixed seed gives every test the same sequence from Unity's Random, which keeps drops
        // and treasure rewards repeatable.
        UnityEngine.Random.InitState(7);
        canvas = GameScene.Load();
        Engine.Frame();
    }

    /// <summary>
    /// n picks among several objects with the same name, as when a test taps the second weapon row.
    /// The frame after the tap lets its effects show before the next assertion.
    /// </summary>
    static void Tap(string name, int n = 1)
    {
        Engine.Tap(Engine.Find(name, n));
        Engine.Frame();
    }

    // Farms one tick from the end of the level before, so the level and its drop come from Panel.
    void LevelUpTo(int level)
    {
        // The level is set one below the target and the bar just short of full, so a single frame
        // with the button held completes the bar and Panel raises the level, as the farming test
        // shows going from 0 to 1. The button is released afterwards so that farming stops.
        GameStats.level = level - 1;
        panel.farmBar.value = 0.9999f;
        Engine.Press(Engine.Find("FarmButton"));
        Engine.Frame();
        Engine.Release(Engine.Find("FarmButton"));
    }

    /// <summary>
    /// Items are told apart by sprite name, for example "Ring0" for the first ring.
    /// </summary>
    static string SpriteOf(Component image) => image.GetComponent<Image>().sprite.name;

    [Fact]
    public void NewGameStartsWithTheFirstStatsAndEveryItemToGet()
    {
        Assert.Equal(new[] { "5", "500", "0.25", "0.00" }, new[] { gs.damage_text, gs.gold_text, gs.regenMP_text, gs.resistHP_text }.Select(t => t.text));
        Assert.Equal("Уровень персонажа: 0", panel.levelText.text);
        Assert.All(GameStats.lvlGet, Assert.True);
        Assert.Equal(new[] { true, false, false }, equip.tr.Select(t => t.activeSelf));
        Assert.Contains("80", gamePlus.shardText.text);
        // No "SV" record exists after the first frame, so nothing is saved at start-up.
        Assert.False(PlayerPrefs.HasKey("SV"));
    }

    [Fact]
    public void AutosaveWritesTheRecordEveryHalfSecond()
    {
        GameStats.gold = 123;
        // Until 0.4 s nothing is written; one more 0.1 s writes a record that carries the gold set
        // above.
        Engine.Run(0.4f);
        Assert.False(PlayerPrefs.HasKey("SV"));
        Engine.Run(0.1f);
        Assert.Equal(123, JsonUtility.FromJson<Save>(PlayerPrefs.GetString("SV")).gold);
    }

    [Fact]
    public void RestartBringsBackBarsItemsEquipmentAndPotions()
    {
        // Levels 2, 5 and 8 drop a ring, an ammo and a weapon, one row on each equipment tab.
        LevelUpTo(2);
        LevelUpTo(5);
        LevelUpTo(8);
        Tap("Panel2");
        Tap("Wearpon");
        Tap("RingTab");
        Tap("Ring");
        Tap("AmmoTab");
        Tap("Ammo");
        Tap("Panel3");
        Tap("Potion_Damage2");
        Tap("HpPoution_250");
        Tap("Panel1");
        Engine.Press(Engine.Find("FarmButton"));
        Engine.Run(1);
        Engine.Release(Engine.Find("FarmButton"));
        float hp = po.HPBar.value, mp = po.MPBar.value, farm = panel.farmBar.value;
        // Half a second lets the autosave capture the bars read just above before the restart.
        Engine.Run(0.5f);

        // Start reloads every static from the snapshot, so the values checked below can only come
        // from the save.
        Start();
        Assert.Equal(hp, po.HPBar.value);
        Assert.Equal(mp, po.MPBar.value, 3);
        // The MP and farm bars go on changing slightly between the save and the reload, hence the
        // looser precision.
        Assert.Equal(farm, panel.farmBar.value, 2);
        Assert.Equal(new[] { 1, 1, 1 }, equip.tr.Select(t => t.transform.childCount));
        Assert.Equal(new[] { "Wearpon0", "Ring0", "Ammo0" }, new Component[] { panel.wearpon.wearponShow, panel.ring.ringShow.transform, panel.ammo.ammoShow.transform }.Select(SpriteOf));
        Assert.Equal(new[] { "10", "0.45", "0.30" }, new[] { gs.damage_text, gs.regenMP_text, gs.resistHP_text }.Select(t => t.text));
        Assert.Equal("x1", po.potion1.text);
        // Start has just reset lvlGet to all true, so this false can only come from the loaded
        // record.
        Assert.False(GameStats.lvlGet[0]);
    }

    [Fact]
    public void HoldingTheFarmButtonFillsTheBarDrainsHpAndRegeneratesMp()
    {
        Engine.Press(Engine.Find("FarmButton"));
        // After 20 s of holding, the bar is near 0.3, HP near 0.2 and MP above 0.55; one second
        // after release the bar has not moved.
        Engine.Run(20);
        Engine.Release(Engine.Find("FarmButton"));
        float farm = panel.farmBar.value;
        Assert.InRange(farm, 0.25f, 0.35f);
        Assert.InRange(po.HPBar.value, 0.15f, 0.25f);
        Assert.True(po.MPBar.value > 0.55f);
        Engine.Run(1);
        Assert.Equal(farm, panel.farmBar.value);

        panel.farmBar.value = 0.9999f;
        Engine.Press(Engine.Find("FarmButton"));
        Engine.Frame();
        Assert.Equal(1, GameStats.level);
        Assert.Equal("Уровень персонажа: 1", panel.levelText.text);
    }

    [Fact]
    public void TreasureGivesGoldAndABurstThatGoesAfterASecond()
    {
        Engine.Press(Engine.Find("FarmButton"));
        // Farms frame by frame until the gold first changes, with a cap of 3000 frames; a treasure
        // adds either 15 or 35.
        for (int i = 0; i < 3000 && GameStats.gold == 500; i++) Engine.Frame();
        Engine.Release(Engine.Find("FarmButton"));
        Assert.Contains(GameStats.gold - 500, new[] { 15, 35 });
        Assert.Equal("Treasure(Clone)", panel.spawnTreasure.transform.GetChild(0).gameObject.name);
        // The burst spawned under spawnTreasure is gone after 1.1 s.
        Engine.Run(1.1f);
        Assert.Equal(0, panel.spawnTreasure.transform.childCount);
    }

    [Fact]
    public void ItemsDropOnceAtTheirLevels()
    {
        LevelUpTo(2);
        Assert.Equal("Ring0", SpriteOf(panel.getItem.transform));
        Assert.True(panel.getItem.GetComponent<Animation>().IsPlaying("GetStick"));
        LevelUpTo(5);
        LevelUpTo(8);
        // Level 61 drops a second ammo, "Ammo7". Going back to levels 2 and 3 adds nothing, so the
        // counts stay at one weapon, one ring and two ammo.
        LevelUpTo(61);
        Assert.Equal("Ammo7", SpriteOf(panel.getItem.transform));
        LevelUpTo(2);
        LevelUpTo(3);
        Assert.Equal(new[] { 1, 1, 2 }, equip.tr.Select(t => t.transform.childCount));
        Assert.Equal(new[] { 5f, 0f, 0.3f, 0f, 2.5f, 7f }, new[] { GameStats.wearpon[0], GameStats.wearpon[1], GameStats.ammo[0], GameStats.ammo[1], GameStats.ammo[2], GameStats.ammo[3] });
    }

    [Fact]
    public void LowHpWarnsOnceIn30SecondsAndDeathCostsGoldAndALevelIfThereAreAny()
    {
        GameStats.level = 3;
        // One frame of farming drops HP below the warning line. At level 3 with 500 gold the
        // warning names 200, the same as the loss that follows.
        po.HPBar.value = 0.0805f;
        Engine.Press(Engine.Find("FarmButton"));
        Engine.Frame();
        Assert.True(panel.statusPanel.activeSelf);
        Assert.Contains("200", panel.statusPanelText.text);
        panel.statusPanel.SetActive(false);
        po.HPBar.value = 0.01f;
        Engine.Frame();
        // Dying takes 500 gold down to 300 and level 3 down to 2, then refills HP. With 150 gold
        // at level 0, all the gold goes and the level stays at 0.
        Assert.Equal(new[] { 300, 2 }, new[] { GameStats.gold, GameStats.level });
        Assert.True(po.HPBar.value > 0.99f);
        GameStats.gold = 150;
        GameStats.level = 0;
        po.HPBar.value = 0.01f;
        Engine.Frame();
        Assert.Equal(new[] { 0, 0 }, new[] { GameStats.gold, GameStats.level });
        Assert.True(po.HPBar.value > 0.99f);

        // A second low HP inside 30 s shows no warning; after 30 s the warning shows again.
        po.HPBar.value = 0.05f;
        Engine.Frame();
        Assert.False(panel.statusPanel.activeSelf);
        Engine.Run(30);
        po.HPBar.value = 0.05f;
        Engine.Frame();
        Assert.True(panel.statusPanel.activeSelf);
    }

    [Fact]
    public void PanelButtonsShowOnePanelAndTheIndicatorsWithTheFirstTwo()
    {
        // Each entry is a button, the index of the only panel it should leave active, and whether
        // the indicator panel shows. The order means each switch starts from a different panel.
        foreach (var (button, shown, indicators) in new[] { ("Panel2", 1, true), ("Panel3", 2, false), ("Panel1", 0, true) })
        {
            Tap(button);
            Assert.Equal(Enumerable.Range(0, 3).Select(i => i == shown), panel.tr.Select(t => t.activeSelf));
            Assert.Equal(indicators, panel.indicatorPanel.activeSelf);
        }
    }

    [Fact]
    public void EquipmentTabsShowOneListAndDimTheOtherButtons()
    {
        Tap("Panel2");
        Tap("AmmoTab");
        Assert.Equal(new[] { false, false, true }, equip.tr.Select(t => t.activeSelf));
        // Only the chosen tab's button keeps alpha 1; the others drop to 0.2.
        Assert.Equal(new[] { 0.2f, 0.2f, 1f }, equip.button.Select(b => b.GetComponent<Image>().color.a));
    }

    [Fact]
    public void TappingAWeaponReplacesTheWeaponDamageAndShowsIt()
    {
        // Levels 8 and 16 give two weapons. The second one replaces the first rather than adding
        // to it: damage becomes 0.13, and the text shows it times 100 as "13", just as the
        // starting 0.05 shows as "5".
        LevelUpTo(8);
        LevelUpTo(16);
        Tap("Panel2");
        Tap("Wearpon");
        Tap("Wearpon", 2);
        Assert.Equal(0.13f, GameStats.damage, 4);
        Assert.Equal("13", gs.damage_text.text);
        Assert.Equal("Wearpon1", SpriteOf(panel.wearpon.wearponShow));
    }

    [Fact]
    public void TappingARingSetsTheMpRegenAndShowsIt()
    {
        LevelUpTo(2);
        Tap("Panel2");
        Tap("RingTab");
        Tap("Ring");
        // The ring raises the shown MP regen from 0.25 to 0.45.
        Assert.Equal("0.45", gs.regenMP_text.text);
        Assert.True(panel.ring.ringShow.activeSelf);
        Assert.Equal("Ring0", SpriteOf(panel.ring.ringShow.transform));
    }

    [Fact]
    public void TappingAmmoSetsTheResistAndSlowsTheHpLossWithoutStacking()
    {
        LevelUpTo(5);
        LevelUpTo(13);
        Tap("Panel2");
        Tap("AmmoTab");
        Tap("Ammo");
        Tap("Ammo", 2);
        // Equipping the second ammo after the first leaves the resist at 0.50 instead of a sum of
        // both. One farming frame then costs 0.00045 HP.
        Assert.Equal("0.50", gs.resistHP_text.text);
        Assert.Equal("Ammo1", SpriteOf(panel.ammo.ammoShow.transform));
        Tap("Panel1");
        float hp = po.HPBar.value;
        Engine.Press(Engine.Find("FarmButton"));
        Engine.Frame();
        Assert.Equal(0.00045f, hp - po.HPBar.value, 5);
    }

    [Fact]
    public void AnItemRowGrowsWhilePressed()
    {
        LevelUpTo(8);
        Tap("Panel2");
        Engine.Press(Engine.Find("Wearpon"));
        // The press scales the row to 1.05 at once, without a frame; release brings it back to 1.
        Assert.Equal(1.05f, Engine.Find("Wearpon").transform.localScale.x);
        Engine.Release(Engine.Find("Wearpon"));
        Assert.Equal(1f, Engine.Find("Wearpon").transform.localScale.x, 4);
    }

    [Fact]
    public void ShopTradesMpOrGoldForHp()
    {
        Tap("Panel3");
        po.MPBar.value = 1;
        po.HPBar.value = 0.2f;
        Tap("HpPoution_50");
        Tap("MPpoution_0.5");
        // From MP 1 and HP 0.2, these two taps leave HP 0.37 and MP 0.25.
        Assert.Equal(new[] { 0.37f, 0.25f }, new[] { po.HPBar.value, po.MPBar.value }.Select(v => MathF.Round(v, 2)));
        Tap("MPpoution_0.75");
        Tap("HpPoution_50");
        // With only 0.25 MP left, this pair adds just 0.05 HP and empties the MP bar.
        Assert.Equal(new[] { 0.42f, 0f }, new[] { po.HPBar.value, po.MPBar.value }.Select(v => MathF.Round(v, 2)));
        po.MPBar.value = 1;
        Tap("MPpoution_0.75");
        Assert.Equal(new[] { 0.67f, 0.02f }, new[] { po.HPBar.value, po.MPBar.value }.Select(v => MathF.Round(v, 2)));
        Tap("HpPoution_250");
        // HpPoution_250 takes 50 gold and raises HP from 0.67 to 0.87. With 40 gold, the next tap
        // changes neither HP nor gold.
        Assert.Equal(450, GameStats.gold);
        GameStats.gold = 40;
        Tap("HpPoution_250");
        Assert.Equal(new[] { 0.87f, 40f }, new[] { MathF.Round(po.HPBar.value, 2), GameStats.gold });
    }

    [Fact]
    public void DamagePotionsAreBoughtForGoldAndBoostOneAtATimeForTenSeconds()
    {
        Tap("Panel3");
        Tap("Potion_Damage2");
        Tap("Potion_Damage5");
        // Damage2 takes 250 of the 500 gold, and Damage5 is not bought with the 250 that is left.
        Assert.Equal(new[] { 250, 1, 0 }, new[] { GameStats.gold, GameStats.valueDamagePotions1, GameStats.valueDamagePotions2 });
        GameStats.gold = 500;
        Tap("Potion_Damage5");
        Tap("Potion_Damage2");
        Assert.Equal(new[] { "x1", "x1" }, new[] { po.potion1.text, po.potion2.text });
        Tap("UsePotion_Damage2");
        Tap("UsePotion_Damage5");
        // Only the first use takes effect: damage rises from 0.05 to 0.30, and the Damage5 count
        // stays at x1.
        Assert.Equal(0.30f, GameStats.damage, 4);
        Assert.Equal(new[] { "x0", "x1" }, new[] { po.potion1.text, po.potion2.text });
        Engine.Run(5);
        Assert.Equal("5", po.Timer.GetComponentInChildren<Text>().text);
        Engine.Run(5);
        // After 10 s the boost ends and the timer hides; only then can the Damage5 potion be used,
        // giving 0.60.
        Assert.Equal(0.05f, GameStats.damage, 4);
        Assert.False(po.Timer.activeSelf);
        Tap("UsePotion_Damage5");
        Assert.Equal(0.60f, GameStats.damage, 4);
    }

    [Fact]
    public void RewardedVideoGivesAPotionAndTheButtonWaits120Seconds()
    {
        Tap("AdsButton");
        // The reward arrives on the frame after the tap, and the button is disabled.
        Engine.Frame();
        Assert.Equal(1, GameStats.valueDamagePotions2);
        Assert.Equal("x1", po.potion2.text);
        Assert.False(panel.adsButton.interactable);
        Engine.Run(60);
        Assert.Equal(0.5f, panel.adsImage.fillAmount, 1);
        // This tap on the disabled button gives nothing; after 120 s in all the button works again
        // and its fill is back to 0.
        Tap("AdsButton");
        Engine.Run(60);
        Assert.True(panel.adsButton.interactable);
        Assert.Equal(0f, panel.adsImage.fillAmount);
        Tap("AdsButton");
        Engine.Frame();
        Assert.Equal(2, GameStats.valueDamagePotions2);
    }

    [Fact]
    public void AnInterstitialIsShownEvery300Seconds()
    {
        // The interstitial request is seen through console output. The console is restored before
        // the assertions, so a failing assertion cannot leave the output redirected.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Engine.Run(299);
        string before = output.ToString();
        Engine.Run(2);
        Console.SetOut(console);
        Assert.DoesNotContain("INTERSTITIAL_UNIT_ID", before);
        Assert.Contains("INTERSTITIAL_UNIT_ID", output.ToString());
    }

    [Fact]
    public void ResetFromLevel80GivesAPermanentDamageBonus()
    {
        LevelUpTo(79);
        Tap("Panel3");
        // At level 79 the reset does nothing.
        Tap("Sbros");
        Assert.Equal(79, GameStats.level);
        Tap("Panel1");
        LevelUpTo(80);
        Tap("Panel3");
        Tap("Sbros");
        // At level 80 the reset clears level and gold, raises the shard count from 80 to 85, and
        // gives a sbrosDamage of 25, which makes both base and current damage 0.25. HP and MP are
        // set to half.
        Assert.Equal(new[] { 0, 0, 85, 25 }, new[] { GameStats.level, GameStats.gold, GameStats.levelRestart, GameStats.sbrosDamage });
        Assert.Equal(new[] { 0.25f, 0.25f }, new[] { GameStats.stanDamage, GameStats.damage }.Select(v => MathF.Round(v, 4)));
        Assert.Equal(new[] { 0.5f, 0.5f }, new[] { po.HPBar.value, po.MPBar.value });
        Assert.Equal("Уровень персонажа: 0", panel.levelText.text);
        Assert.Contains("85", gamePlus.shardText.text);
        // After the reset, either the farm bar is back near empty or the farm progress is zero.
        Assert.False(panel.farmBar.value > 0.01f && GameStats.progresFarmButton > 0);
    }
}
