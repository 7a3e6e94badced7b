/*
 * Fills a grid with a selectable view of every loaded card and shows a larger preview and
 * description of the clicked card. The open animation plays only on the first selection.
 * previousSelected keeps one card highlighted at a time. Escape or the back button returns to the
 * menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AllCardsPanel : MonoBehaviour
{
    public GameObject allCardsGrid;
    public GameObject prefabSelectableCard;
    public Text selectedCardDescription;
    public CardViz selectedCardViz;
    public Animation myAnimation;

    public bool isDescriptionOpen;

    SelectableCard previousSelected;

    void Start()
    {
        // The preview only displays a card and cannot be clicked.
        selectedCardViz.GetComponent<Button>().interactable = false;
        foreach(Card c in DeckManager.AllCards()){
            GameObject cardObject = Instantiate(prefabSelectableCard);
            SelectableCard sc = cardObject.GetComponent<SelectableCard>();
            sc.cardViz.LoadCard(c);
            sc.panel = this;
            // With worldPositionStays false, the card keeps its prefab local values under the
            // grid.
            cardObject.transform.SetParent(allCardsGrid.transform, false);
            // The card with id 13 is moved to the front, and the rest keep the id order from
            // AllCards.
            if(c.id == 13){
                cardObject.transform.SetSiblingIndex(0);
            }
        }
    }

    void Update(){
        if(Input.GetKeyDown(KeyCode.Escape)){
            SceneManager.LoadScene(Properties.SceneNumber.MENU);
        }
    }

    public void OnSelectableCardClicked(SelectableCard c)
    {
        if(!isDescriptionOpen){
            myAnimation.Play();
            isDescriptionOpen = true;
        }
        selectedCardViz.gameObject.SetActive(true);
        selectedCardDescription.text = c.cardViz.card.description;
        selectedCardViz.LoadCard(c.cardViz.card);
        // Clicking the same card again deselects it and then selects it again.
        if(previousSelected != null){
            previousSelected.Desselect();
        }
        c.Select();
        previousSelected = c;
    }

    public void OnBackButtonClicked(){
        SceneManager.LoadScene(Properties.SceneNumber.MENU);
    }
}
