/*
 * Card entry in AllCardsPanel that passes clicks to the panel and shows or hides its selection
 * indicator when Select or Desselect is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectableCard : MonoBehaviour
{
    public CardViz cardViz;
    public Image selectedIndicator;
    public AllCardsPanel panel;

    public void OnClick()
    {
        panel.OnSelectableCardClicked(this);
    }

    public void Select()
    {
        selectedIndicator.gameObject.SetActive(true);
    }

    public void Desselect()
    {
        selectedIndicator.gameObject.SetActive(false);
    }
}
