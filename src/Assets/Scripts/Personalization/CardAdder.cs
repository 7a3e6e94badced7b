/*
 * Sends cardViz's card to the personalization screen when its add button is clicked.
 */
using UnityEngine;

public class CardAdder : MonoBehaviour {
    public CardViz cardViz;

    public PersonalizationScreen personalizationScreen;

    public void OnAddCardClicked() {
        personalizationScreen.AddCard(cardViz.card);
    }
}
