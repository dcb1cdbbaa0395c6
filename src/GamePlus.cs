/*
 * Resets the game for a permanent damage bonus. Update enables the Sbros button only once
 * GameStats.level reaches GameStats.levelRestart. NewGame does the reset and then refreshes the
 * level, damage and offer texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlus : MonoBehaviour
{
    public Text levelText;
    public Text damage_text;
    public Text shardText;
    public Button Sbros;
    public Poutions po;
    

    public void NewGame()
    {
        // Checks the same condition as Update, so a call made while the button is disabled changes
        // nothing.
        if (GameStats.level >= GameStats.levelRestart)
        {
            // Each reset raises the next threshold by 5: the first reset needs level 80 and the
            // next one 85.
            GameStats.levelRestart += 5;
            GameStats.level = 0;
            // The bonus is sbrosDamage/100 in damage units, because damage is shown multiplied by
            // 100. The first reset adds 20/100 = 0.2, which the damage text shows as +20; the next
            // one adds 25/100.
            GameStats.stanDamage += (float)GameStats.sbrosDamage / 100;
            GameStats.damage += (float)GameStats.sbrosDamage / 100;
            GameStats.sbrosDamage += 5;
            GameStats.gold = 0;
            GameStats.progresFarmButton = 0;
            GameStats.progresHPBar = 0.5f;
            GameStats.progresMPBar = 0.5f;
            // Both sliders are set directly so the screen matches the progress values just
            // written.
            po.MPBar.value = GameStats.progresMPBar;
            po.HPBar.value = GameStats.progresHPBar;
            ShowLevel();
            ShowDamage();
            // Start is called again to rebuild the offer text with the new levelRestart and
            // sbrosDamage.
            Start();
        }
    }

    private void Start()
    {
        shardText.text = "После достижения " + GameStats.levelRestart.ToString() + " лвл можете сбросить игру и добавить <color=#8b0000>+" + GameStats.sbrosDamage.ToString() + "</color> урону навсегда чтобы быстрее проходить подземелья";
    }

    private void Update()
    {
        if (GameStats.level >= GameStats.levelRestart) Sbros.interactable = true;
        else Sbros.interactable = false;
    }
    private void ShowLevel()
    {
        levelText.text = "Уровень персонажа: " + GameStats.level;
    }

    private void ShowDamage()
    {
        // Shows damage as a whole number on a ×100 scale: 0.05 becomes "5".
        damage_text.text = (GameStats.damage * 100).ToString("0");
    }
}
