/*
 * Builds the ring list on a content panel and equips rings. CreateRing records a ring as two
 * consecutive GameStats.ring entries, regen and then image index, before spawning its row.
 * CreateRing1 spawns a row without recording anything. Each row is a clickable UI element. Its
 * handler sets GameStats.regenMP from that ring and shows the ring's sprite in ringShow.
 */
using UnityEngine;
using UnityEngine.UI;
public class Ring : MonoBehaviour
{
    public GameObject ringShow;
    public Font font;
    public Sprite[] sprite;
    public Transform content;
    public void CreateRing(float regen, int numberImage)
    {
        // countRing advances by two per ring, so entries 2k and 2k+1 hold one ring. The array
        // needs room for both.
        GameStats.ring[GameStats.countRing] = regen;
        GameStats.countRing++;
        GameStats.ring[GameStats.countRing] = numberImage;
        GameStats.countRing++;
        Spawn(regen, numberImage);
    }
    public void CreateRing1(float regen, int numberImage)
    {
        Spawn(regen, numberImage);
    }
    public void Spawn(float regen, int numberImage)
    { 
        string nameElement = "Ring";
        GameObject newRing = new GameObject(nameElement,  
                                            typeof(LayoutElement),
                                            typeof(HorizontalLayoutGroup),
                                            typeof(BoxCollider2D),
                                            typeof(Button),
                                            typeof(OnPointDownUpWearpon));
        newRing.transform.SetParent(content);
        newRing.GetComponent<LayoutElement>().minWidth = ContentSize.contentWidth;
        newRing.GetComponent<LayoutElement>().minHeight = ContentSize.contentHeight;
        newRing.GetComponent<LayoutElement>().layoutPriority = 1;
        // SetParent keeps world scale by default, which changes localScale under a scaled parent.
        // Resetting it to 1 undoes that change.
        newRing.transform.localScale = new Vector3(1, 1, 1);
        // The group leaves child sizes alone, so the square sizeDelta given to the image and the
        // text below is kept.
        newRing.GetComponent<HorizontalLayoutGroup>().childControlHeight = false;
        newRing.GetComponent<HorizontalLayoutGroup>().childControlWidth = false;
        newRing.GetComponent<BoxCollider2D>().size = new Vector2(ContentSize.contentWidth, ContentSize.contentHeight);

        GameObject image_GO = new GameObject(nameElement, typeof(Image));
        // numberImage must be a valid index into sprite, here and in the click handler.
        image_GO.GetComponent<Image>().sprite = sprite[numberImage];
        image_GO.transform.SetParent(newRing.transform);
        image_GO.transform.localScale = new Vector3(1, 1, 1);
        image_GO.GetComponent<RectTransform>().sizeDelta = new Vector2(ContentSize.contentHeight, ContentSize.contentHeight);

        GameObject text_GO = new GameObject(nameElement, typeof(Text));
        text_GO.transform.SetParent(newRing.transform);
        text_GO.transform.localScale = new Vector3(1, 1, 1);
        text_GO.GetComponent<RectTransform>().sizeDelta = new Vector2(ContentSize.contentHeight, ContentSize.contentHeight);
        text_GO.GetComponent<Text>().resizeTextForBestFit = true;
        text_GO.GetComponent<Text>().font = font;
        text_GO.GetComponent<Text>().color = Color.black;
        text_GO.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
        text_GO.GetComponent<Text>().text = "Бонус регенерации маны: " + regen.ToString();
        newRing.GetComponent<Button>().onClick.AddListener(() => 
        { 
            // Resetting to the base before adding the bonus makes a new ring replace the previous
            // one instead of stacking with it. Example: regen 2 gives 0.0025 + 0.02 = 0.0225.
            GameStats.regenMP = 0.0025f;
            GameStats.regenMP += regen/100;
            ringShow.GetComponent<Image>().sprite = sprite[numberImage];
            ringShow.SetActive(true);
            Debug.Log("CLicked");
            // Records the chosen ring's image index and the fact that a ring is chosen.
            GameStats.numberRingImage = numberImage;
            GameStats.isChooseRing = true;
        });

    }
    public void ShowImage(int numberImage)
    {
        ringShow.GetComponent<Image>().sprite = sprite[numberImage];
        ringShow.SetActive(true);
    }
    public Sprite GetSprite(int value)
    {
        return sprite[value];
    }
}
