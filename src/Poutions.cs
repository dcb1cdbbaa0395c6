/*
 * Sells and applies potions from a shop screen. Start wires the eight buttons in but, by index,
 * either to gold-charged changes of the HP and MP sliders or to buying and using damage potions.
 * Every slider change goes through ActionsWithBar, which charges and moves bars only when
 * GameStats.gold covers the cost, with Check limiting each step. Using a damage potion starts
 * AddDamage, which raises GameStats.damage for ten seconds while Update counts the shared timer
 * down on screen. A second boost is blocked until the first ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
public class Poutions : MonoBehaviour
{
    public Button[] but;
    public Slider HPBar;
    public Slider MPBar;
    public GameObject Timer;
    public Text potion1;
    public Text potion2;
    /// <summary>
    /// Seconds left on the running damage boost. Zero means no boost is active, and both activation
    /// buttons need that.
    /// </summary>
    float timer = 0;
    
    float Check(float actions, Slider prBar)
    {
        // Returns the amount to add. It is 1 when the bar would reach its top, and the Slider then
        // clamps to its maximum. It is 0 when the bar would pass empty, which leaves the
        // bar as it is. Otherwise it is actions/100. Example: value 0.9 with actions 20 gives 1.1,
        // so 1 is added.
        if(prBar.value + actions/100 >= 1) return 1;
        else if(prBar.value + actions/100 < 0) return 0;
        else return actions/100;
    }
    public void ActionsWithBar(int cost, float actions, Slider prBar)
    {
        if(cost <= GameStats.gold)
        {
            GameStats.gold -= cost;
            prBar.value += Check(actions, prBar);
        }
    }
    public void ActionsWithBar(int cost, float actions, Slider prBar1, Slider prBar2)
    {
        if(cost <= GameStats.gold)
        {
            GameStats.gold -= cost;
            prBar1.value += Check(actions, prBar1);
            prBar2.value += Check(actions, prBar2);
        }
    }
    /// <summary>
    /// The MP-to-HP trades wired in Start call this with a cost of 0. The gold check then passes
    /// whenever gold is not negative.
    /// </summary>
    public void ActionsWithBar(int cost, float actions1, float actions2, Slider prBar1, Slider prBar2)
    {
        if(cost <= GameStats.gold)
        {
            GameStats.gold -= cost;
            prBar1.value += Check(actions1, prBar1);
            prBar2.value += Check(actions2, prBar2);
        }
    }
    
    public void AddMpBar()
    {
        // With the base regenMP of 0.0025 that Ring sets, each call adds 0.0001 to the bar.
        MPBar.value += GameStats.regenMP/25; 
    }

    // Start is called before the first frame update
    void Start()
    {  
        // Saved potion counts are shown only when this key exists. Otherwise the labels keep their
        // scene text.
        if(PlayerPrefs.HasKey("SV"))
        {
            potion1.text = "x" + GameStats.valueDamagePotions1;
            potion2.text = "x" + GameStats.valueDamagePotions2;
        }
        //HpPoution_50
        but[0].GetComponent<Button>().onClick.AddListener(delegate{ if(MPBar.value - 0.25f >= 0) ActionsWithBar(0, 5, -25, HPBar, MPBar); });
        
        //HpPoution_250
        but[1].GetComponent<Button>().onClick.AddListener(delegate{ ActionsWithBar(50, 20, HPBar);   });

        //Potion_Damage2
        but[2].GetComponent<Button>().onClick.AddListener(delegate{ if(GameStats.gold >= 250) {
            // Buying only adds to the stock. The boost starts from the activation buttons.
            GameStats.valueDamagePotions1++;
            GameStats.gold -= 250;
            potion1.text = "x" + GameStats.valueDamagePotions1;
        }
        });
        
        //Potion_Damage5
        but[3].GetComponent<Button>().onClick.AddListener(delegate{
            if (GameStats.gold >= 500)
            {
                GameStats.valueDamagePotions2++;
                GameStats.gold -= 500;
                potion2.text = "x" + GameStats.valueDamagePotions2;
            }
        });  

        //Активировать Potion_Damage2
        but[4].GetComponent<Button>().onClick.AddListener(delegate { if (GameStats.valueDamagePotions1 > 0 && timer == 0){ GameStats.valueDamagePotions1 -= 1;  StartCoroutine(AddDamage(25)); potion1.text = "x" + GameStats.valueDamagePotions1; } }); 

        //Активировать Potion_Damage5
        but[5].GetComponent<Button>().onClick.AddListener(delegate { if (GameStats.valueDamagePotions2 > 0 && timer == 0) { GameStats.valueDamagePotions2 -= 1; StartCoroutine(AddDamage(55)); potion2.text = "x" + GameStats.valueDamagePotions2; } });

        //MPpoution_0.5                  
        but[6].GetComponent<Button>().onClick.AddListener(delegate{ if(MPBar.value - 0.5f >= 0) ActionsWithBar(0, 12, -50, HPBar, MPBar); });
        
        //MPpoution_0.75                  
        but[7].GetComponent<Button>().onClick.AddListener(delegate{ if(MPBar.value - 0.995 >= 0) ActionsWithBar(0, 25, -98, HPBar, MPBar); });
    }

    // Update is called once per frame
    void Update()
    {
        // Counting stops once timer reaches or passes zero. AddDamage sets it back to exactly 0
        // after ten seconds, and only then do the activation buttons work again.
        if (timer > 0) { timer -= Time.deltaTime; }
        Timer.GetComponentInChildren<Text>(true).text = timer.ToString("0");
        GameStats.progresHPBar = HPBar.value;
        GameStats.progresMPBar = MPBar.value;
    }
    
    IEnumerator AddDamage(int damage)
    { 
        // Example: AddDamage(25) adds 0.25 to damage and stores 0.25 as bonusDamage. Wearpon adds
        // bonusDamage back if a weapon is chosen during the boost.
        GameStats.bonusDamage = damage / 100f;
        GameStats.damage += damage / 100f;
        Timer.SetActive(true);
        timer = 10;
       
        yield return new WaitForSeconds(10);
        timer = 0;
        GameStats.bonusDamage = 0;
        Timer.SetActive(false);
        // Subtracts the same amount instead of restoring an earlier value, so a weapon chosen
        // during the boost stays as the new base.
        GameStats.damage -= damage / 100f;
    }
}
