/*
 * Fills this object with one card-adder tile per card from DeckManager, links each tile to the
 * shared description panel and personalization screen, and adds card id 13 to the screen's deck
 * once at startup.
 */
using UnityEngine;

public class AllCardsViz : MonoBehaviour {
    public GameObject prefabCardAdder;

    public DescriptionShower cardDescriptionShower;

    public PersonalizationScreen personalizationScreen;
    // Start is called before the first frame update
    void Start() {
        foreach (Card card in DeckManager.AllCards()) {
            GameObject cardObj = Instantiate(prefabCardAdder);
            CardAdder adder = cardObj.GetComponent<CardAdder>();
            adder.cardViz.card = card;
            adder.cardViz.descriptionShower = cardDescriptionShower;
            adder.personalizationScreen = personalizationScreen;
            cardObj.transform.SetParent(gameObject.transform, false);
            // Sibling index 0 makes the card with id 13 the first child shown.
            if (card.id == 13) {
                adder.transform.SetSiblingIndex(0);
            }
        }
        Card king = DeckManager.GetCardDict()[13];
        personalizationScreen.AddCard(king);
    }
}
