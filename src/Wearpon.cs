/*
 * Builds the weapon list on a content panel and equips weapons. CreateWearpon appends damage and
 * image index as a pair to GameStats.wearpon and then spawns a row. CreateWearpon1 only spawns.
 * Clicking a row recomputes GameStats.damage from the base damage, any active potion bonus and
 * that weapon. It also shows the weapon's sprite in wearponShow.
 */
using UnityEngine;
using UnityEngine.UI;
public class Wearpon : MonoBehaviour
{
    public Image wearponShow;
    public Font font;
    public Sprite[] sprite;
    public Transform content;
    int damage;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void CreateWearpon(int damage, int numberImage)
    {
        // Each weapon takes two slots and countWearpon moves by two, so entries 2k and 2k+1 belong
        // together. Both slots must fit in the array.
        GameStats.wearpon[GameStats.countWearpon] = damage;
        GameStats.countWearpon++;
        GameStats.wearpon[GameStats.countWearpon] = numberImage;
        GameStats.countWearpon++;
        Spawn(damage, numberImage);
    }
    public void CreateWearpon1(int damage, int numberImage)
    {
        Spawn(damage, numberImage);
    }
    void Spawn(int damage, int numberImage)
    { 
        string nameElement = "Wearpon";
        GameObject newWearpon = new GameObject(nameElement,  
                                            typeof(LayoutElement),
                                            typeof(HorizontalLayoutGroup),
                                            typeof(BoxCollider2D),
                                            typeof(Button),
                                            typeof(OnPointDownUpWearpon));
        newWearpon.transform.SetParent(content);
        newWearpon.GetComponent<LayoutElement>().minWidth = ContentSize.contentWidth;
        newWearpon.GetComponent<LayoutElement>().minHeight = ContentSize.contentHeight;
        newWearpon.GetComponent<LayoutElement>().layoutPriority = 1;
        // Parenting keeps world scale by default, so localScale is set back to 1 after SetParent.
        newWearpon.transform.localScale = new Vector3(1, 1, 1);
        // The group leaves child sizes alone, so the square image and text sizes set below stay as
        // given.
        newWearpon.GetComponent<HorizontalLayoutGroup>().childControlHeight = false;
        newWearpon.GetComponent<HorizontalLayoutGroup>().childControlWidth = false;
        newWearpon.GetComponent<BoxCollider2D>().size = new Vector2(ContentSize.contentWidth, ContentSize.contentHeight);

        GameObject image_GO = new GameObject(nameElement, typeof(Image));
        // numberImage must index into sprite, both here and in the click handler.
        image_GO.GetComponent<Image>().sprite = sprite[numberImage];
        image_GO.transform.SetParent(newWearpon.transform);
        image_GO.transform.localScale = new Vector3(1, 1, 1);
        image_GO.GetComponent<RectTransform>().sizeDelta = new Vector2(ContentSize.contentHeight, ContentSize.contentHeight);

        GameObject text_GO = new GameObject(nameElement, typeof(Text));
        text_GO.transform.SetParent(newWearpon.transform);
        text_GO.transform.localScale = new Vector3(1, 1, 1);
        text_GO.GetComponent<RectTransform>().sizeDelta = new Vector2(ContentSize.contentHeight, ContentSize.contentHeight);
        text_GO.GetComponent<Text>().resizeTextForBestFit = true;
        text_GO.GetComponent<Text>().font = font;
        text_GO.GetComponent<Text>().color = Color.black;
        text_GO.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
        text_GO.GetComponent<Text>().text = "Урон: " + damage.ToString();
        newWearpon.GetComponent<Button>().onClick.AddListener(() => 
        { 
            // Rebuilding from stanDamage replaces the previous weapon's bonus instead of stacking
            // it. Adding bonusDamage keeps a running potion boost. Example: weapon damage 30 with
            // no boost gives stanDamage + 0.3.
            GameStats.damage = GameStats.stanDamage + GameStats.bonusDamage;
            GameStats.damage += damage/100f;
            wearponShow.sprite = sprite[numberImage];
            Debug.Log("CLicked");
            // Records the chosen weapon's image index and the fact that a weapon is chosen.
            GameStats.numberWearponImage = numberImage;
            GameStats.isChoose = true;
        });

    }
    public Sprite GetSprite(int value)
    {
        return sprite[value];
    }
}
