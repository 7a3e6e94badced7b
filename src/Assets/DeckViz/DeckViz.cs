/*
 * Shows the deck's remaining card count and hides eight stacked card images one by one as the deck
 * shrinks relative to maxNumberOfCards, getting updates as a subscribed DeckObserver. Start shows
 * all eight images, and UpdateDeck only ever hides them.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeckViz : DeckObserver
{
    public Image card12;
    public Image card25;
    public Image card37;
    public Image card50;
    public Image card62;
    public Image card75;
    public Image card87;
    public Image card100;

    public Text numberOfCardsText;

    public GameController controller;

    private void UpdateNumberOfCards(int n){
        numberOfCardsText.text = n.ToString();
        if(n == 0){
            numberOfCardsText.transform.parent.gameObject.SetActive(false);
        }
    }

    private void Start(){
        card12.gameObject.SetActive(true);
        card25.gameObject.SetActive(true);
        card37.gameObject.SetActive(true);
        card50.gameObject.SetActive(true);
        card62.gameObject.SetActive(true);
        card75.gameObject.SetActive(true);
        card87.gameObject.SetActive(true);
        card100.gameObject.SetActive(true);
    }

    public override void UpdateDeck(Deck d){
        int n = d.cards.Count;
        UpdateNumberOfCards(n);
        // Each image goes at its own eighth. With a maximum of 40 and 20 cards left, ratio is 0.5,
        // which hides card100, card87, card75 and card62. If maxNumberOfCards is 0, an empty deck
        // gives NaN, every test is false and nothing is hidden.
        float ratio = (float)n / d.maxNumberOfCards;
        if(ratio <= 0.875f){
            card100.gameObject.SetActive(false);
        }
        if(ratio <= 0.75f){
            card87.gameObject.SetActive(false);
        }
        if(ratio <= 0.625f){
            card75.gameObject.SetActive(false);
        }
        if(ratio <= 0.5f){
            card62.gameObject.SetActive(false);
        }
        if(ratio <= 0.375f){
            card50.gameObject.SetActive(false);
        }
        if(ratio <= 0.25f){
            card37.gameObject.SetActive(false);
        }
        if(ratio <= 0.125f){
            card25.gameObject.SetActive(false);
        }
        if(ratio == 0){
            card12.gameObject.SetActive(false);
        }
    }

    public void Observe(Deck d){
        d.AddSubscriber(this);
    }

    public void OnClick(){
        controller.Draw();
    }
}
