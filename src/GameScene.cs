/*
 * Старт игры: строит в C# сцену, которую держал бы .unity файл. Создаёт все объекты и ссылки,
 * которые ждут публичные поля скриптов, и связывает кнопки, полосы и нажатия так, как это делает
 * сцена. Скрипты висят на Canvas, он всегда активен. Спрайты и шрифт - пустые заглушки.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class GameScene
{
    public static GameObject Load()
    {
        GameObject canvas = new GameObject("Canvas");
        // All eight scripts sit on the one canvas, and Engine.Frame runs Awake, Start and Update
        // in the order scripts were added, so among these GameStats always goes first and Ammo
        // last in each step.
        GameStats gs = canvas.AddComponent<GameStats>();
        Panel panel = canvas.AddComponent<Panel>();
        Poutions po = canvas.AddComponent<Poutions>();
        GamePlus gamePlus = canvas.AddComponent<GamePlus>();
        EquipPanel equip = canvas.AddComponent<EquipPanel>();
        Wearpon wearpon = canvas.AddComponent<Wearpon>();
        Ring ring = canvas.AddComponent<Ring>();
        Ammo ammo = canvas.AddComponent<Ammo>();
        panel.GS = gs;
        // Panel and GamePlus hold a reference to the same Poutions instance.
        panel.po = gamePlus.po = po;
        panel.wearpon = wearpon;
        panel.ring = ring;
        panel.ammo = ammo;

        // Верхняя панель со статами, HP и MP
        GameObject indicators = panel.indicatorPanel = AddChild(canvas, "Indicators");
        // One Text serves both Panel and GamePlus, so whichever writes last decides what the Level
        // label shows; the Damage label below is shared the same way by GameStats and GamePlus.
        panel.levelText = gamePlus.levelText = AddLabel(indicators, "Level");
        gs.damage_text = gamePlus.damage_text = AddLabel(indicators, "Damage");
        gs.gold_text = AddLabel(indicators, "Gold");
        gs.regenMP_text = AddLabel(indicators, "RegenMP");
        gs.resistHP_text = AddLabel(indicators, "ResistHP");
        // Both bars start half full; AddBar sets the value through the Slider setter, which clamps
        // to 0..1, and no listener is attached yet, so nothing is called.
        po.HPBar = AddBar(indicators, "HPBar", 0.5f);
        po.MPBar = AddBar(indicators, "MPBar", 0.5f);
        po.Timer = AddChild(canvas, "Timer");
        AddLabel(po.Timer, "TimerText");
        // The timer and its TimerText label start hidden, so Show prints neither until something
        // activates Timer.
        po.Timer.SetActive(false);
        panel.getItem = AddChild(canvas, "GetItem", typeof(Image), typeof(Animation));

        // Три главные панели и кнопки к ним
        panel.tr = new[] { AddChild(canvas, "Dungeon"), AddChild(canvas, "Equipment"), AddChild(canvas, "Shop") };
        // Only Dungeon stays active at start; Show and Engine.Find skip inactive objects and
        // everything under them, so Equipment and Shop buttons cannot be tapped until their panel
        // is shown.
        panel.tr[1].SetActive(false);
        panel.tr[2].SetActive(false);
        // The three panel switches hang on the canvas itself, outside the panels, so they stay
        // tappable whichever panel is active.
        AddButton(canvas, "Panel1", panel.LoadPanelFirst);
        AddButton(canvas, "Panel2", panel.LoadPanelSecond);
        AddButton(canvas, "Panel3", panel.LoadPanelThird);

        // Подземелье: кнопка фарма держится нажатой, полоса фарма даёт ману
        GameObject dungeon = panel.tr[0];
        panel.farmButton = AddButton(dungeon, "FarmButton").gameObject;
        // Engine.Press and Release send OnPointerDown and OnPointerUp to every script on the
        // target, so the commands press FarmButton and release FarmButton reach this trigger and
        // call FarmDangeDown and FarmDangeUp; tap sends both in turn and then the button's
        // onClick, which has no listener.
        EventTrigger trigger = panel.farmButton.AddComponent<EventTrigger>();
        AddTrigger(trigger, EventTriggerType.PointerDown, panel.FarmDangeDown);
        AddTrigger(trigger, EventTriggerType.PointerUp, panel.FarmDangeUp);
        panel.farmBar = AddBar(dungeon, "FarmBar", 0);
        // The listener fires only when the clamped value really changes: with the bar at 1,
        // setting 1.2 clamps to 1 and calls nothing, while going from 0.4 to 0.5 calls AddMpBar
        // once.
        panel.farmBar.onValueChanged.AddListener(delegate { po.AddMpBar(); });
        panel.spawnTreasure = AddChild(dungeon, "SpawnTreasure");
        // Treasure has no parent and is inactive, so it neither shows nor gets Awake, Start or
        // Update; Object.Instantiate copies its Image and TreasureAnimation into an active
        // Treasure(Clone).
        panel.treasure = new GameObject("Treasure", typeof(Image), typeof(TreasureAnimation)); // префаб, вне игры
        // Naming the sprite lets Show print sprite Treasure for each spawned copy, whose cloned
        // Image points at this same sprite.
        panel.treasure.GetComponent<Image>().sprite = new Sprite { name = "Treasure" };
        panel.treasure.SetActive(false);
        panel.statusPanel = AddChild(dungeon, "StatusPanel");
        panel.statusPanelText = AddLabel(panel.statusPanel, "StatusText");
        panel.statusPanel.SetActive(false);
        panel.adsButton = AddButton(dungeon, "AdsButton", panel.ShowVideo);
        panel.adsImage = AddChild(panel.adsButton.gameObject, "AdsImage", typeof(Image)).GetComponent<Image>();
        // Zero fill makes Show print fill 0.00 for AdsImage; as a child of the ads button it hides
        // along with Dungeon.
        panel.adsImage.fillAmount = 0;

        // Снаряжение: вкладки, списки предметов и надетые предметы
        GameObject equipment = panel.tr[1];
        // Tab order matches equip.tr: index 0 weapons, 1 rings, 2 ammo.
        equip.button = new[]
        {
            AddButton(equipment, "WearponTab", equip.LoadWearponPanel),
            AddButton(equipment, "RingTab", equip.LoadRingPanel),
            AddButton(equipment, "AmmoTab", equip.LoadAmmoPanel)
        };
        // Names ending in List make Show print each list's row count; Ammo.Spawn parents every new
        // row under the matching content transform.
        equip.tr = new[] { AddChild(equipment, "WearponList"), AddChild(equipment, "RingList"), AddChild(equipment, "AmmoList") };
        wearpon.content = equip.tr[0].transform;
        ring.content = equip.tr[1].transform;
        ammo.content = equip.tr[2].transform;
        // The weapon display is active from the start, while the ring and ammo displays stay
        // hidden until something activates them.
        wearpon.wearponShow = AddChild(equipment, "WearponShow", typeof(Image)).GetComponent<Image>();
        ring.ringShow = AddChild(equipment, "RingShow", typeof(Image));
        ring.ringShow.SetActive(false);
        ammo.ammoShow = AddChild(equipment, "AmmoShow", typeof(Image));
        ammo.ammoShow.SetActive(false);
        wearpon.font = ring.font = ammo.font = new Font("Arial");
        // The counts bound the valid image indices: 0 to 6 for weapons, 0 to 7 for rings and ammo;
        // Ammo.Spawn reads sprite[numberImage], so index 8 would throw.
        wearpon.sprite = Placeholders("Wearpon", 7);
        ring.sprite = Placeholders("Ring", 8);
        ammo.sprite = Placeholders("Ammo", 8);

        // Магазин зелий и сброс
        GameObject shop = panel.tr[2];
        string[] potions = { "HpPoution_50", "HpPoution_250", "Potion_Damage2", "Potion_Damage5", "UsePotion_Damage2", "UsePotion_Damage5", "MPpoution_0.5", "MPpoution_0.75" };
        // Buttons get no listener here, and their index in po.but follows this array: 0 is
        // HpPoution_50, 7 is MPpoution_0.75. Names hold no spaces, so each is one word for the tap
        // command.
        po.but = potions.Select(name => AddButton(shop, name)).ToArray();
        po.potion1 = AddLabel(shop, "Potion1");
        po.potion1.text = "x0";
        po.potion2 = AddLabel(shop, "Potion2");
        po.potion2.text = "x0";
        gamePlus.shardText = AddLabel(shop, "ShardText");
        gamePlus.Sbros = AddButton(shop, "Sbros", gamePlus.NewGame);
        return canvas;
    }

    /// <summary>
    /// The child gets a RectTransform first, then the listed components in order, and is registered
    /// in Engine.objects before it is parented.
    /// </summary>
    static GameObject AddChild(GameObject parent, string name, params System.Type[] components)
    {
        GameObject child = new GameObject(name, components);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static Text AddLabel(GameObject parent, string name)
    {
        return AddChild(parent, name, typeof(Text)).GetComponent<Text>();
    }

    static Slider AddBar(GameObject parent, string name, float value)
    {
        Slider bar = AddChild(parent, name, typeof(Slider)).GetComponent<Slider>();
        bar.value = value;
        return bar;
    }

    static Button AddButton(GameObject parent, string name, UnityAction onClick = null)
    {
        // Every button also carries an Image; with no sprite, full alpha and full fill it adds
        // nothing to Show's line beyond enabled or disabled.
        Button button = AddChild(parent, name, typeof(Image), typeof(Button)).GetComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static void AddTrigger(EventTrigger trigger, EventTriggerType id, UnityAction action)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry { eventID = id };
        // The wrapper drops the BaseEventData argument, since the scene's handlers take none.
        entry.callback.AddListener(delegate { action(); });
        trigger.triggers.Add(entry);
    }

    static Sprite[] Placeholders(string name, int count)
    {
        // Sprites are named by prefix and index, so Placeholders("Ring", 8) gives Ring0 through
        // Ring7, which Show prints after the word sprite.
        return Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();
    }
}
