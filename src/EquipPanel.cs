/*
 * Switches between equipment tabs: each tab is a pair made of a panel in tr and a button in button
 * with the same index. ClosePanel hides every panel and dims every button. Each Load method then
 * lights up its own button and shows its own panel. Start opens tab 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipPanel : MonoBehaviour
{
    /*Класс для ручного управления панели оборудования.
    Вигет этого смотрите в Panel.cs. 
     */

    public GameObject[] tr;
    /// <summary>
    /// Parallel to tr. ClosePanel indexes button with every index of tr, so button must have at
    /// least as many entries as tr.
    /// </summary>
    public Button[] button;


    private void Start()
    {
        ClosePanel();
        // Rebuilds the colour from the button's own r, g and b with alpha 1. The tint is kept and
        // only the opacity changes, so the selected tab stands out against the others, which
        // ClosePanel left at 0.2.
        button[0].GetComponent<Image>().color = new Color(button[0].GetComponent<Image>().color.r, button[0].GetComponent<Image>().color.g, button[0].GetComponent<Image>().color.b, 1);
        tr[0].SetActive(true);
    }

    public void LoadWearponPanel()
    {
        // ClosePanel must run first: it dims and hides every tab, including the one about to open,
        // and the two lines after it undo that for tab 0 only.
        ClosePanel();
        button[0].GetComponent<Image>().color = new Color(button[0].GetComponent<Image>().color.r, button[0].GetComponent<Image>().color.g, button[0].GetComponent<Image>().color.b, 1);
        tr[0].SetActive(true);
    }
    public void LoadRingPanel()
    {
        ClosePanel();
        button[1].GetComponent<Image>().color = new Color(button[1].GetComponent<Image>().color.r, button[1].GetComponent<Image>().color.g, button[1].GetComponent<Image>().color.b, 1);
        tr[1].SetActive(true);
    }
    public void LoadAmmoPanel()
    {
        ClosePanel();
        button[2].GetComponent<Image>().color = new Color(button[2].GetComponent<Image>().color.r, button[2].GetComponent<Image>().color.g, button[2].GetComponent<Image>().color.b, 1);
        tr[2].SetActive(true);
    }

    private void ClosePanel()
    {
        for (int i = 0; i < tr.Length; i++)
        {
            tr[i].SetActive(false);
            // Alpha 0.2 marks a tab as not selected. The Load methods raise their own button back
            // to 1.
            button[i].GetComponent<Image>().color = new Color(button[i].GetComponent<Image>().color.r, button[i].GetComponent<Image>().color.g, button[i].GetComponent<Image>().color.b, 0.2f);
        }
    }
}
