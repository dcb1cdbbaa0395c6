/*
 * Holds the whole game state in static fields that any class reads and writes directly. Awake
 * loads them from the JSON string under PlayerPrefs key "SV" through a Save object. Start begins a
 * coroutine that copies them back into that object every 0.5 seconds and stores it again as JSON.
 * Update writes damage, gold, MP regen and HP resistance to their text fields every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;

public class GameStats : MonoBehaviour
{
    /*
    Класс для сохранения данных игры. Все переменные доступны для чтения из любого класса.
    Вигет указан в последнем Canvase.
    Например чтобы обратиться к переменной level нужно написать быть подключенным к using UnityEngine;
    и GameStats.level;
    (не забывая, что множество переменных статические и к ним можно обратиться не создавая экземпляр класса)
     
     
     */

    public static int levelRestart = 80;

    /// <summary>
    /// The reset bonus in hundredths of damage. GamePlus.NewGame adds sbrosDamage/100 to damage and
    /// then raises it by 5.
    /// </summary>
    public static int sbrosDamage = 20;

    public static bool isKilledBoss = false;

    /// <summary>
    /// These hold slider values in the 0..1 range. They are saved so that Panel.Start and GamePlus
    /// can put the bars back.
    /// </summary>
    public static float progresFarmButton;
    public static float progresBossButton;
    public static float progresHPBar;
    public static float progresMPBar;

    public static bool isActiveBOSS = false;
    public static bool isChoose = false;
    public static int gold = 500;
    public static int level = 0;
    public static int damageMultiply = 1;

    public static float stanDamage = 0.05f;

    /// <summary>
    /// Stored as a fraction and shown ×100, so 0.05 appears as 5. Panel.Farm adds damage/100 to
    /// level progress on each tick.
    /// </summary>
    public static float damage = 0.05f;
    public static float regenMP = 0.0025f;
    public static float resistHP = 0f;
    public static float HPDamage = 0.05f;
    /// <summary>
    /// Save subtracts bonusDamage from damage before writing it, so the stored damage does not
    /// include this amount.
    /// </summary>
    public static float bonusDamage = 0f;

    public static int valueDamagePotions1 = 0;
    public static int valueDamagePotions2 = 0;

    public static int numberWearponImage;
    public static int numberRingImage;
    public static int numberAmmoImage;

    /// <summary>
    /// Equipment slots, read in pairs by Panel.Start. countWearpon, countRing and countAmmo count
    /// used slots, not items: a count of 4 means two items.
    /// </summary>
    public static int[] wearpon = new int[16];
    public static float[] ring = new float[16];
    public static float[] ammo = new float[16];

    public static int countWearpon = 0;
    public static int countRing = 0;
    public static int countAmmo = 0;

    public static bool isChooseRing = false;
    public static bool isChooseAmmo = false;

    public Text damage_text;
    public Text gold_text;
    public Text resistHP_text;
    public Text regenMP_text;

    /// <summary>
    /// One Save object is reused. Awake replaces it with the loaded one, and every autosave
    /// overwrites its fields.
    /// </summary>
    private Save sv = new Save();

    public static int minute = 0;
    public static int hour = 0;
    public static int day = 1;

    /// <summary>
    /// One flag per level reward. true means the reward at that level can still be granted;
    /// Panel.Farm clears a flag once its item is given.
    /// </summary>
    public static bool[] lvlGet = new bool[24];

    private const string gameId = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";

    /// <summary>
    /// Unity runs every scene object's Awake before any Start, so Panel.Start and GamePlus.Start
    /// already see the loaded values.
    /// </summary>
    private void Awake() // перед стартом данные загружаются из PlayerPrefs (сохраняются автоматически в автомате приложений)
    {
        MobileAds.Initialize(gameId);
        if (PlayerPrefs.HasKey("SV"))
        {
            // Loading happens only when the key exists. On a first run every static keeps its
            // initial value.
            sv = JsonUtility.FromJson<Save>(PlayerPrefs.GetString("SV"));
            isChoose = sv.isChoose;
            gold = sv.gold;
            level = sv.level;
            damage = sv.damage;
            stanDamage = sv.stanDamage;
            regenMP = sv.regenMP;
            HPDamage = sv.HPDamage;
            valueDamagePotions1 = sv.valueDamagePotions1;
            valueDamagePotions2 = sv.valueDamagePotions2;
            countWearpon = sv.countWearpon;
            countRing = sv.countRing;
            countAmmo = sv.countAmmo;
            progresFarmButton = sv.progresFarmButton;
            progresBossButton = sv.progresBossButton;
            progresHPBar = sv.progresHPBar;
            progresMPBar = sv.progresMPBar;
            numberWearponImage = sv.numberWearponImage;
            numberRingImage = sv.numberRingImage;
            numberAmmoImage = sv.numberAmmoImage;
            isChooseRing = sv.isChooseRing;
            isChooseAmmo = sv.isChooseAmmo;
            resistHP = sv.resistHP;
            minute = sv.minute;
            hour = sv.hour;
            day = sv.day;
            sbrosDamage = sv.sbrosDamage;
            isKilledBoss = sv.isKilledBoss;
            levelRestart = sv.levelRestart;

            // Only the used slots are copied, so the loop bounds come from the saved counts.
            for (int i = 0; i < sv.countWearpon; i++)
            {
                wearpon[i] = sv.wearpon[i];
            }
            for(int i = 0; i < sv.countRing; i++)
            {
                ring[i] = sv.ring[i];
            }
            for (int i = 0; i < sv.countAmmo; i++)
            {
                ammo[i] = sv.ammo[i];
            }
            // Copies the flags over the length of the loaded array.
            for(int i = 0; i < sv.lvlGet.Length; i++)
            {
                lvlGet[i] = sv.lvlGet[i];
            }
        }
    }

    private void ShowDamage()
    {
        damage_text.text = (damage * 100).ToString("0");
    }

    private void ShowGold()
    {
        gold_text.text = gold.ToString();
    }

    private void ShowRegenMP()
    {
        // Shows regenMP ×100 with two decimals: 0.0025 becomes "0.25".
        regenMP_text.text = (regenMP * 100).ToString("0.00");
    }

    private void ShowResistHP()
    {
        resistHP_text.text = resistHP.ToString("0.00");
    }

    /// <summary>
    /// The four texts are rewritten every frame, so any other text written into these fields lasts
    /// at most one frame.
    /// </summary>
    private void Update()
    {
        ShowDamage();
        ShowGold();
        ShowRegenMP();
        ShowResistHP();
    }

    private void Start()
    {
        // Saving starts only here, after Awake has loaded, so a save cannot overwrite stored data
        // with the initial values first.
        StartCoroutine(AutoSave());
    }

    private void Save()
    {
        sv.isChoose = isChoose;
        sv.gold = gold;
        sv.level = level;
        sv.stanDamage = stanDamage;
        // damage is stored without bonusDamage. After a restart, Awake loads that value and
        // bonusDamage starts again from 0.
        sv.damage = damage - bonusDamage;
        sv.regenMP = regenMP;
        sv.HPDamage = HPDamage;
        sv.resistHP = resistHP;
        sv.valueDamagePotions1 = valueDamagePotions1;
        sv.valueDamagePotions2 = valueDamagePotions2;
        sv.countWearpon = countWearpon;
        sv.countRing = countRing;
        sv.countAmmo = countAmmo;
        sv.progresFarmButton = progresFarmButton;
        sv.progresBossButton = progresBossButton;
        sv.progresHPBar = progresHPBar;
        sv.progresMPBar = progresMPBar;
        sv.numberWearponImage = numberWearponImage;
        sv.numberRingImage = numberRingImage;
        sv.numberAmmoImage = numberAmmoImage;
        sv.isChooseRing = isChooseRing;
        sv.isChooseAmmo = isChooseAmmo;
        sv.minute = minute;
        sv.hour = hour;
        sv.day = day;
        sv.sbrosDamage = sbrosDamage;
        sv.isKilledBoss = isKilledBoss;
        sv.levelRestart = levelRestart;
        for (int i = 0; i < countWearpon; i++)
        {
            sv.wearpon[i] = wearpon[i];
        }
        for (int i = 0; i < countRing; i++)
        {
            sv.ring[i] = ring[i];
        }
        for (int i = 0; i < countAmmo; i++)
        {
            sv.ammo[i] = ammo[i];
        }
        for (int i = 0; i < lvlGet.Length; i++)
        {
            sv.lvlGet[i] = lvlGet[i];
        }



        // The whole state is written as one JSON string under key "SV", the same key Awake and
        // Panel.Start test with HasKey.
        PlayerPrefs.SetString("SV", JsonUtility.ToJson(sv));
    }
    // 0.5 сек корутина для автосохранения
    private IEnumerator AutoSave()
    {
        while (true)
        {
            // Waits first, then saves: the first save happens 0.5 seconds after Start, and saves
            // repeat while the object is active.
            yield return new WaitForSeconds(0.5f);
            Save();
        }
    }
}
