/*
 * Runs the main screen. In Start it shows a banner, marks every level reward as available on a
 * first run, or restores the bars and re-creates saved equipment from the statics GameStats loaded
 * in Awake. Holding the farm button runs Farm, which on each tick adds damage to level progress,
 * drains HP, rolls for gold, grants items at fixed levels and applies the death penalty. Update
 * drains the rewarded-video cooldown image and requests an interstitial every 300 seconds. The
 * LoadPanel methods switch the tabs in tr.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class Panel : MonoBehaviour
{
    /*
     Виджет спрятан в Panel вашего канвоса. Класс имеет функции, позволяющий загружать разные панели, смотреть рекламу и
     взаимодействовать с кнопкой фарма вручную.


     */


    public GameObject getItem;

    /// <summary>
    /// Shown with the first and second tabs and hidden with the third.
    /// </summary>
    public GameObject indicatorPanel;

    public GameObject farmButton;
    public GameObject treasure;
    public GameObject spawnTreasure;
    public GameObject statusPanel;

    public Button adsButton;
    public Image adsImage;

    public GameStats GS;
    public Wearpon wearpon;
    public Ring ring;
    public Ammo ammo;
    /// <summary>
    /// Tab panels. LoadPanelFirst, LoadPanelSecond and LoadPanelThird use indexes 0, 1 and 2.
    /// </summary>
    public GameObject[] tr;
    public Poutions po;

    public Text levelText;
    public Text statusPanelText;

    public Slider farmBar;

    private RewardBasedVideoAd videoAd;
    private InterstitialAd ad;
    private const string video = "ca-app-pub-XXXXXXXXXXXXXXXX/VIDEO_UNIT_ID"; // билборды
    private const string banner = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_ID"; // баннер
    private const string gameAd = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_UNIT_ID"; // "внутренняя" реклама

    /// <summary>
    /// Keeps the running Farm coroutine so FarmDangeUp can stop that same instance.
    /// </summary>
    private IEnumerator cor;
    /// <summary>
    /// Divides both the tick interval and the per-tick amounts. A tick waits 1/100 s, and each tick
    /// adds damage/100 to progress and removes HPDamage/100 from HP. WaitForSeconds resumes at most
    /// once per frame, so the real tick rate is capped by the frame rate.
    /// </summary>
    private float speedMultu = 100f;
    private bool isActive;
    /// <summary>
    /// True from the moment the rewarded video loads until StartAds ends. While it is true, Update
    /// drains adsImage.
    /// </summary>
    private bool adsTimer;
    /// <summary>
    /// Limits the low-HP warning to once per 30 seconds. StatusTimer sets it back to true.
    /// </summary>
    private bool statusTimer = true;
    /// <summary>
    /// Cooldown in seconds. It is used both as the drain divisor in Update and as the wait in
    /// StartAds, so the image empties at about the moment the button comes back.
    /// </summary>
    private int adsTime = 120;
    /// <summary>
    /// Seconds since the last interstitial request.
    /// </summary>
    private float time;
    private const string gameId = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";

    private void Update()
    {
        if (adsTimer)
        {
            // Draining by deltaTime/120 per frame takes a full image to half after 60 seconds and
            // to empty after 120.
            adsImage.fillAmount -= Time.deltaTime / adsTime;
        }
        time += Time.deltaTime;
        // When 300 seconds have passed, the counter restarts from 0 and any previous interstitial
        // is destroyed before a new one is created.
        if (time >= 300) // показ внутренней рекламы каждые 5 минут
        {
            time = 0;
            if (ad != null) ad.Destroy();
            ad = new InterstitialAd(gameAd);
            AdRequest request = new AdRequest.Builder().Build();
            ad.LoadAd(request);
            // OnAdLoaded shows the interstitial as soon as it has loaded.
            ad.OnAdLoaded += OnAdLoaded;
        }
    }

    private void Start()
    {
        // Reads GameStats statics that GameStats.Awake has already filled from the save.
        ShowLevel();
        MobileAds.Initialize(gameId);

        BannerView bannerView = new BannerView(banner, AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        bannerView.Show();

        // No save means a first run, so every reward flag is set and each level item can be
        // granted once.
        if (!PlayerPrefs.HasKey("SV")) // если человек первый раз запустил игру(отсутствует сохранение), то все вещи ему доступны
        {
            for(int i = 0; i < GameStats.lvlGet.Length; i++)
            {
                GameStats.lvlGet[i] = true;
            }
        }

        if (PlayerPrefs.HasKey("SV")) // создание ранее полученных предметов
        {
            // Puts back the slider positions recorded in the last autosave.
            po.MPBar.value = GameStats.progresMPBar;
            po.HPBar.value = GameStats.progresHPBar;
            farmBar.value = GameStats.progresFarmButton;
            Debug.Log(GameStats.countWearpon);
            // Slots are read two at a time (i and i + 1), so countWearpon = 4 re-creates two items
            // from slots 0–1 and 2–3.
            for (int i = 0; i < GameStats.countWearpon; i+=2)
            {
                Debug.Log(GameStats.wearpon[i] + " " + GameStats.wearpon[i + 1]);
                wearpon.CreateWearpon1(GameStats.wearpon[i], GameStats.wearpon[i + 1]);
            }
            for (int i = 0; i < GameStats.countRing; i+=2)
            {
                Debug.Log(GameStats.ring[i] + " " + GameStats.ring[i+1]);
                // Ring and ammo slots are stored as floats, so the second value of each pair is
                // cast to int.
                ring.CreateRing1(GameStats.ring[i],(int) GameStats.ring[i + 1]);
            }
            for (int i = 0; i < GameStats.countAmmo; i+=2)
            {
                Debug.Log(GameStats.ammo[i] + " " + GameStats.ammo[i + 1] );
                ammo.CreateAmmo1(GameStats.ammo[i],(int) GameStats.ammo[i + 1]);
            }
            
            // Restores the chosen weapon image only when a weapon was chosen, and the same for the
            // ring and ammo below.
            if (GameStats.isChoose) wearpon.wearponShow.GetComponent<Image>().sprite = wearpon.GetSprite(GameStats.numberWearponImage);

            if (GameStats.isChooseRing) ring.ShowImage(GameStats.numberRingImage);

            if (GameStats.isChooseAmmo) ammo.ShowImage(GameStats.numberAmmoImage);
        } 
    }

    public void LoadPanelFirst() // виджеты для загрузки той или иной панели (показ и закрытие прочих)
    {
        // ClosePanel(0) hides every tab except 0, and the next line makes sure tab 0 is visible.
        ClosePanel(0);
        tr[0].SetActive(true);
        indicatorPanel.SetActive(true);
    }

    public void OnAdLoaded(object sender, System.EventArgs args) // показ внутренней рекламы
    {
        ad.Show();
    }

    /// <summary>
    /// Shows the rewarded video once it has loaded and starts the cooldown drain in Update.
    /// </summary>
    public void OnLoadedVideo(object sender, System.EventArgs args) // показ рекламы для получения эликсира 2 (нужно досмотреть до конца)
    {
        videoAd.Show();
        adsTimer = true;
        
    }

    /// <summary>
    /// Runs when the video grants its reward. It adds one potion of the second kind and refreshes
    /// its label, so a count of 3 shows "x3".
    /// </summary>
    public void AddPotion(object sender, System.EventArgs args)
    {
        GameStats.valueDamagePotions2++;
        po.potion2.text = "x" + GameStats.valueDamagePotions2;
    }

    public void LoadPanelSecond()
    {
        ClosePanel(1);
        tr[1].SetActive(true);
        indicatorPanel.SetActive(true);
    }
    public void LoadPanelThird()
    {
        ClosePanel(2);
        tr[2].SetActive(true);
        // The third tab is the only one that hides indicatorPanel.
        indicatorPanel.SetActive(false);
    }

    /// <summary>
    /// Works only while adsButton is interactable. The button is disabled here and enabled again by
    /// StartAds 120 seconds later, so one request runs per cooldown.
    /// </summary>
    public void ShowVideo() // показ спонсорского билборда
    {
        if (adsButton.interactable)
        {
            // Fills the cooldown image. Update starts draining it once the video has loaded.
            adsImage.fillAmount = 1;
            videoAd = RewardBasedVideoAd.Instance;
            AdRequest request = new AdRequest.Builder().Build();
            videoAd.LoadAd(request, video);
            // RewardBasedVideoAd.Instance is shared, so handlers are removed before they are
            // added. Without this, each press would add another copy and the reward would be
            // granted several times.
            videoAd.OnAdLoaded -= OnLoadedVideo;
            videoAd.OnAdRewarded -= AddPotion;
            videoAd.OnAdLoaded += OnLoadedVideo;
            videoAd.OnAdRewarded += AddPotion;
            adsButton.interactable = false;
            StartCoroutine(StartAds());
        }
    }

    /// <summary>
    /// Runs on pointer down on the farm button. It starts a new Farm coroutine and enlarges the
    /// button to 1.1 while it is held.
    /// </summary>
    public void FarmDangeDown() // запуск корутины для автоматического нажатия кнопки фарма данжа
    {
        isActive = true;
        cor = Farm();
        StartCoroutine(cor);
        farmButton.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
    }

    /// <summary>
    /// Runs on pointer release. It clears isActive and stops the stored coroutine, then sets the
    /// button scale back to 1.
    /// </summary>
    public void FarmDangeUp()
    {
        isActive = false;
        StopCoroutine(cor);
        farmButton.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    private void ClosePanel()
    {
        for (int i = 0; i < tr.Length; i++)
        {
            tr[i].SetActive(false);
        }
    }

    /// <summary>
    /// Hides every tab except number and leaves that one's state as it is. The caller then
    /// activates it.
    /// </summary>
    private void ClosePanel(int number)
    {
        for (int i = 0; i < tr.Length; i++)
        {
            if (i != number) 
                tr[i].SetActive(false);
        }
    }

    private void SpawnTreasure() // взрыв
    {
        // The treasure effect is created as a child of spawnTreasure, at that object's position.
        Instantiate(treasure, spawnTreasure.transform);
    }

    public void ShowLevel()
    {
        levelText.text = "Уровень персонажа: " + GameStats.level;
    }

    private IEnumerator StartAds() // корутина смотрения спонсорского билборда
    {
        // Waits the full cooldown, then stops the drain, enables the button again and empties the
        // image.
        yield return new WaitForSeconds(adsTime);
        adsTimer = false;
        adsButton.interactable = true;
        adsImage.fillAmount = 0;
    }
    private IEnumerator Farm() // корутина фарма данжа
    {

        while (true)
        {
            yield return new WaitForSeconds(1 / speedMultu);
            // Ends the loop when isActive is false, in case the coroutine resumes after a release.
            if (!isActive) break;
            else if (isActive)
            {
                // Copies the bar value into GameStats on each tick so the next autosave stores
                // current progress.
                GameStats.progresFarmButton = farmBar.value;

                // Random.Range with ints excludes the upper bound, so prob is 1..9999. 9901..9989
                // is 89 values (about 0.89%) and 9990..9999 is 10 values (about 0.1%).
                int prob = Random.Range(1, 10000);
                if (prob > 9900 && prob < 9990) // Есть шанс из 10000 около 0,9%. Если сработало - на экране взрыв и получение 15 монет
                {
                    SpawnTreasure();
                    GameStats.gold += 15;
                    // GameStats.Update rewrites gold_text with the number alone on every frame, so
                    // this label lasts at most one frame.
                    GS.gold_text.text = "Золото: " + GameStats.gold.ToString();
                }
                else if (prob >= 9990) // Есть шанс из 10000 0,1%. Если сработало - на экране взрыв и получение 35 монет
                {
                    SpawnTreasure();
                    GameStats.gold += 35;
                    GS.gold_text.text = "Золото: " + GameStats.gold.ToString();
                }

                // With damage 0.05 a tick adds 0.0005, so an empty bar fills in 2000 ticks. HP
                // drains only on ticks that do not complete a level.
                if (farmBar.value + GameStats.damage / speedMultu < 1)
                {
                    po.HPBar.value -= GameStats.HPDamage / speedMultu;
                    farmBar.value += GameStats.damage / speedMultu;
                }
                else
                {
                    // Carries the overflow into the next level. With value 0.9998 and a step of
                    // 0.0005, the new value is 0.0005 − 0.0002 = 0.0003.
                    farmBar.value = GameStats.damage / speedMultu - (1 - farmBar.value);
                    GameStats.level++;
                    ShowLevel();

                    // At each listed level the matching lvlGet flag (indexes 0..22) grants one
                    // item, shows its sprite in getItem and plays "GetStick". Clearing the flag
                    // stops the item from being granted again after a death or a reset brings the
                    // player back to that level. Levels 3 and 4, and every unlisted level, grant
                    // nothing.
                    switch (GameStats.level) // При достижении нужного лвла откроется картинка со свитком и котором написано, что был получен тот или иной предмет. 
                    {
                        case 2:
                            if (GameStats.lvlGet[0])
                            {
                                // Ring with value 0.2 and image 0; later rings use higher values
                                // and the next image index.
                                ring.CreateRing(0.2f, 0);
                                getItem.GetComponent<Image>().sprite = ring.GetSprite(0);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[0] = false;
                            }
                            break;
                        case 3: break;
                        case 4: break;
                        case 5:
                            if (GameStats.lvlGet[1])
                            {
                                ammo.CreateAmmo(0.3f, 0);
                                getItem.GetComponent<Image>().sprite = ammo.GetSprite(0);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[1] = false;
                            }
                            break;
                        case 8:
                            if (GameStats.lvlGet[2])
                            {
                                // Weapons receive integer values: 5 here, then 8, 10, 15, 18, 20
                                // and 30.
                                wearpon.CreateWearpon(5, 0);
                                getItem.GetComponent<Image>().sprite = wearpon.GetSprite(0);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[2] = false;
                            }
                            break;
                        case 10:
                            if (GameStats.lvlGet[3])
                            {
                                ring.CreateRing(0.3f, 1);
                                getItem.GetComponent<Image>().sprite = ring.GetSprite(1);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[3] = false;
                            }
                            break;
                        case 13:
                            if (GameStats.lvlGet[4])
                            {
                                ammo.CreateAmmo(0.5f, 1);
                                getItem.GetComponent<Image>().sprite = ammo.GetSprite(1);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[4] = false;
                            }
                            break;
                        case 16:
                            if (GameStats.lvlGet[5])
                            {
                                wearpon.CreateWearpon(8, 1);
                                getItem.GetComponent<Image>().sprite = wearpon.GetSprite(1);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[5] = false;
                            }
                            break;
                        case 18:
                            if (GameStats.lvlGet[6])
                            {
                                ring.CreateRing(0.4f, 2);
                                getItem.GetComponent<Image>().sprite = ring.GetSprite(2);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[6] = false;
                            }
                            break;
                        case 21:
                            if (GameStats.lvlGet[7])
                            {
                                ammo.CreateAmmo(0.7f, 2);
                                getItem.GetComponent<Image>().sprite = ammo.GetSprite(2);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[7] = false;
                            }
                            break;
                        case 24:
                            if (GameStats.lvlGet[8])
                            {
                                wearpon.CreateWearpon(10, 2);
                                getItem.GetComponent<Image>().sprite = wearpon.GetSprite(2);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[8] = false;
                            }
                            break;
                        case 26:
                            if (GameStats.lvlGet[9])
                            {
                                ring.CreateRing(0.5f, 3);
                                getItem.GetComponent<Image>().sprite = ring.GetSprite(3);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[9] = false;
                            }
                            break;
                        case 29:
                            if (GameStats.lvlGet[10])
                            {
                                ammo.CreateAmmo(1f, 3);
                                getItem.GetComponent<Image>().sprite = ammo.GetSprite(3);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[10] = false;
                            }
                            break;
                        case 32:
                            if (GameStats.lvlGet[11])
                            {
                                wearpon.CreateWearpon(15, 3);
                                getItem.GetComponent<Image>().sprite = wearpon.GetSprite(3);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[11] = false;
                            }
                            break;
                        case 34:
                            if (GameStats.lvlGet[12])
                            {
                                ring.CreateRing(0.6f, 4);
                                getItem.GetComponent<Image>().sprite = ring.GetSprite(4);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[12] = false;
                            }
                            break;
                        case 37:
                            if (GameStats.lvlGet[13])
                            {
                                ammo.CreateAmmo(1.3f, 4);
                                getItem.GetComponent<Image>().sprite = ammo.GetSprite(4);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[13] = false;
                            }
                            break;
                        case 40:
                            if (GameStats.lvlGet[14])
                            {
                                wearpon.CreateWearpon(18, 4);
                                getItem.GetComponent<Image>().sprite = wearpon.GetSprite(4);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[14] = false;
                            }
                            break;
                        case 42:
                            if (GameStats.lvlGet[15])
                            {
                                ring.CreateRing(0.7f, 5);
                                getItem.GetComponent<Image>().sprite = ring.GetSprite(5);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[15] = false;
                            }
                            break;
                        case 45:
                            if (GameStats.lvlGet[16])
                            {
                                ammo.CreateAmmo(1.6f, 5);
                                getItem.GetComponent<Image>().sprite = ammo.GetSprite(5);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[16] = false;
                            }
                            break;
                        case 48:
                            if (GameStats.lvlGet[17])
                            {
                                wearpon.CreateWearpon(20, 5);
                                getItem.GetComponent<Image>().sprite = wearpon.GetSprite(5);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[17] = false;
                            }
                            break;
                        case 50:
                            if (GameStats.lvlGet[18])
                            {
                                ring.CreateRing(1, 6);
                                getItem.GetComponent<Image>().sprite = ring.GetSprite(6);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[18] = false;
                            }
                            break;
                        case 53:
                            if (GameStats.lvlGet[19])
                            {
                                ammo.CreateAmmo(2, 6);
                                getItem.GetComponent<Image>().sprite = ammo.GetSprite(6);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[19] = false;
                            }
                            break;
                        case 56:
                            if (GameStats.lvlGet[20])
                            {
                                wearpon.CreateWearpon(30, 6);
                                getItem.GetComponent<Image>().sprite = wearpon.GetSprite(6);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[20] = false;
                            }
                            break;
                        case 58:
                            if (GameStats.lvlGet[21])
                            {
                                ring.CreateRing(1.5f, 7);
                                getItem.GetComponent<Image>().sprite = ring.GetSprite(7);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[21] = false;
                            }
                            break;
                        case 61:
                            if (GameStats.lvlGet[22])
                            {
                                ammo.CreateAmmo(2.5f, 7);
                                getItem.GetComponent<Image>().sprite = ammo.GetSprite(7);
                                getItem.GetComponent<Animation>().Play("GetStick");
                                GameStats.lvlGet[22] = false;
                            }
                            break;
                        default:
                            break;
                    } 
                }

                // The warning appears when HP is at or below 0.08, at most once per 30 seconds,
                // because statusTimer is cleared here and set again by StatusTimer.
                if (po.HPBar.value <= 0.08f && statusTimer) // при ниажном hp включается окошко с инструкцией, что будет, если получить 0 hp
                {
                    statusTimer = false;
                    statusPanel.SetActive(true);
                    statusPanelText.text = "Если вы умрете, то потеряете <color=#8b0000>1</color> уровень и <color=#b2b400>200</color> золота\r\n\r\n при этом ранее полученные вещи не теряются";
                    StartCoroutine(StatusTimer());
                }

                // при 0 hp игроку снимается 200 монет и 1 уровень, hp восстанавливается.
                if (po.HPBar.value <= 0.01f)
                {
                    // Gold never goes below 0: 150 gold becomes 0 and 500 becomes 300.
                    if (GameStats.gold >= 200) GameStats.gold -= 200;
                    else GameStats.gold = 0;
                    // At level 0 only HP is refilled. Otherwise the level also drops by one and
                    // the level text is updated.
                    if (GameStats.level > 0)
                    {
                        GameStats.level--;
                        po.HPBar.value = 1f;
                        ShowLevel();
                    }
                    else
                    {
                        po.HPBar.value = 1f;
                    }
                }
            }
        }
    }
    private IEnumerator StatusTimer()
    {
        // After 30 seconds the low-HP warning can show again.
        yield return new WaitForSeconds(30);
        statusTimer = true;
    }

}
