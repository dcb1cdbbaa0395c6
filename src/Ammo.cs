/*
 * Builds the ammo (armour) list on a content panel and equips ammo. CreateAmmo records an ammo as
 * two consecutive GameStats.ammo entries, resist and then image index, before spawning its row.
 * CreateAmmo1 spawns a row without recording anything. Each row is a clickable UI element. Its
 * handler sets GameStats.resistHP and GameStats.HPDamage from that ammo and shows the ammo's
 * sprite in ammoShow.
 */
using UnityEngine;
using UnityEngine.UI;
public class Ammo : MonoBehaviour
{
    public GameObject ammoShow;
    public Font font;
    public Sprite[] sprite;
    public Transform content;
    public void CreateAmmo(float resist, int numberImage)
    {
        // countAmmo advances by two per ammo, so entries 2k and 2k+1 hold one ammo.
        GameStats.ammo[GameStats.countAmmo] = resist;
        GameStats.countAmmo++;
        GameStats.ammo[GameStats.countAmmo] = numberImage;
        GameStats.countAmmo++;
        Spawn(resist, numberImage);
    }
    public void CreateAmmo1(float resist, int numberImage)
    {
        Spawn(resist, numberImage);
    }
    void Spawn(float resist, int numberImage)
    { 
        string nameElement = "Ammo";
        GameObject newAmmo = new GameObject(nameElement,  
                                            typeof(LayoutElement),
                                            typeof(HorizontalLayoutGroup),
                                            typeof(BoxCollider2D),
                                            typeof(Button),
                                            typeof(OnPointDownUpWearpon));
        newAmmo.transform.SetParent(content);
        newAmmo.GetComponent<LayoutElement>().minWidth = ContentSize.contentWidth;
        newAmmo.GetComponent<LayoutElement>().minHeight = ContentSize.contentHeight;
        newAmmo.GetComponent<LayoutElement>().layoutPriority = 1;
        newAmmo.transform.localScale = new Vector3(1, 1, 1);
        newAmmo.GetComponent<HorizontalLayoutGroup>().childControlHeight = false;
        newAmmo.GetComponent<HorizontalLayoutGroup>().childControlWidth = false;
        newAmmo.GetComponent<BoxCollider2D>().size = new Vector2(ContentSize.contentWidth, ContentSize.contentHeight);

        GameObject image_GO = new GameObject(nameElement, typeof(Image));
        image_GO.GetComponent<Image>().sprite = sprite[numberImage];
        image_GO.transform.SetParent(newAmmo.transform);
        image_GO.transform.localScale = new Vector3(1, 1, 1);
        image_GO.GetComponent<RectTransform>().sizeDelta = new Vector2(ContentSize.contentHeight, ContentSize.contentHeight);

        GameObject text_GO = new GameObject(nameElement, typeof(Text));
        text_GO.transform.SetParent(newAmmo.transform);
        text_GO.transform.localScale = new Vector3(1, 1, 1);
        text_GO.GetComponent<RectTransform>().sizeDelta = new Vector2(ContentSize.contentHeight, ContentSize.contentHeight);
        text_GO.GetComponent<Text>().resizeTextForBestFit = true;
        text_GO.GetComponent<Text>().font = font;
        text_GO.GetComponent<Text>().color = Color.black;
        text_GO.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
        text_GO.GetComponent<Text>().text = "Бонус защиты: " + resist.ToString();
        newAmmo.GetComponent<Button>().onClick.AddListener(() => 
        { 
            // Resetting to the base before lowering it makes a new ammo replace the previous one
            // instead of stacking with it. Example: resist 2 gives 0.05 - 0.02 = 0.03.
            GameStats.resistHP = resist;
            GameStats.HPDamage = 0.05f;
            GameStats.HPDamage -= resist/100;
            ammoShow.GetComponent<Image>().sprite = sprite[numberImage];
            ammoShow.SetActive(true);
            // Records the chosen ammo's image index and the fact that an ammo is chosen.
            GameStats.numberAmmoImage = numberImage;
            GameStats.isChooseAmmo = true;
        });

    }
    public void ShowImage(int numberImage)
    {
        ammoShow.GetComponent<Image>().sprite = sprite[numberImage];
        ammoShow.SetActive(true);
    }
    public Sprite GetSprite(int value)
    {
        return sprite[value];
    }
}
