/*
 * Plain data holder that JsonUtility turns into JSON and back. It has one public field for each
 * persisted GameStats static. GameStats.Save fills it and stores it under PlayerPrefs key "SV";
 * GameStats.Awake reads it back.
 */
using UnityEngine;

public class Save
{
    public int levelRestart;
    public int sbrosDamage;
    public bool isChoose;
    public bool isKilledBoss;
    public int gold;
    public int level;
    public float stanDamage;
    public float damage;
    public float regenMP;
    public float HPDamage;
    public float resistHP;
    public int valueDamagePotions1;
    public int valueDamagePotions2;
    public int countWearpon;
    public int countRing;
    public int countAmmo;
    /// <summary>
    /// Sized to match GameStats' arrays (16 slots, and 24 flags below), because values are copied
    /// between them index by index.
    /// </summary>
    public int[] wearpon = new int[16];
    public float[] ring = new float[16];
    public float[] ammo = new float[16];
    public float progresBossButton;
    public float progresFarmButton;
    public float progresHPBar;
    public float progresMPBar;
    public int numberWearponImage;
    public int numberRingImage;
    public int numberAmmoImage;
    public bool isChooseRing; 
    public bool isChooseAmmo;
    public int minute;
    public int hour;
    public int day;
    public bool[] lvlGet = new bool[24];

}
