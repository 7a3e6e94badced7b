/*
 * Shows the deck being built as one entry per card id and keeps a running total of copies in
 * count. AddCard and RemoveCard change both the entries and the total. Every change to the total
 * rechecks the 30-card minimum: below it the start button is disabled and the screen's warning is
 * opened, and at or above it the button is enabled and the warning is closed. LoadDeck rebuilds
 * the entries from a Deck, and ToDeck turns them back into one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CompressedDeckViz : MonoBehaviour {

	public List<CompressedCardViz> cards;
    public GameObject compressedCardPrefab;

    public DescriptionShower cardDescriptionShower;

    public GameObject startGameButton;
    public GameObject lowCardNumberWarning;
    public PersonalizationScreen personalizationScreen;
    public Text cardCountText;

    /// <summary>
    /// Total copies across all entries; after a reset only AddToCardCount and RemoveFromCardCount
    /// change it.
    /// </summary>
    private int count;

    void Start() {
        cards = new List<CompressedCardViz>();
        count = 0;
        SetStartGameButtonEnable(false);
        UpdateCardCountText();
    }

    private void UpdateCardCountText() {
        cardCountText.text = "( " + count + " cartas )";
    }

    private void SetStartGameButtonEnable(bool b) {
        if (startGameButton != null) {
            startGameButton.GetComponent<Button>().interactable = b;
        }
    }
    
    public int Count() {
        return count;
    }
    
    public void LoadDeck(Deck deck) {
        cards = new List<CompressedCardViz>();
        count = 0;
        foreach (Transform child in transform) {
            Destroy(child.gameObject);
        }
        // Only repeat occurrences of an id call AddCard, and the first is just recorded. For an id
        // seen twice, AddCard runs once and its new entry adds 2 to count; a third copy goes
        // through AddOne. An id seen once adds nothing.
        HashSet<int> cardSeenIndex = new HashSet<int>();
        foreach (Card card in deck.cards) {
            if (cardSeenIndex.Contains(card.id)) {
                AddCard(card);
            } else {
                cardSeenIndex.Add(card.id);
            }
        }
        if (count < 30) {
            SetStartGameButtonEnable(false);
            personalizationScreen.OpenWarning();
        }
        UpdateCardCountText();
    }
    
    public Deck ToDeck() {
        Deck deck = ScriptableObject.CreateInstance<Deck>();
        foreach (CompressedCardViz cardViz in cards) {
            // Each entry contributes its card Count() times.
            for (int i = 0; i < cardViz.Count(); ++i) {
                deck.AddCard(cardViz.cardViz.card);
            }
        }
        return deck;
    }

    void RemoveFromCardCount() {
        count -= 1;
        if (count < 30) {
            SetStartGameButtonEnable(false);
            personalizationScreen.OpenWarning();
        } 
        UpdateCardCountText();
    }

    void AddToCardCount() {
        count += 1;
        if (count >= 30) {
            SetStartGameButtonEnable(true);
            personalizationScreen.CloseWarning();
        }
        UpdateCardCountText();
    }

    public void AddCard(Card card) {
        foreach (CompressedCardViz viz in cards) {
            if (viz.cardViz.card.id == card.id) {
                // count grows only when AddOne reports success.
                if (viz.AddOne()) {
                    AddToCardCount();
                }
                return;
            }
        }
        GameObject cardObj = Instantiate(compressedCardPrefab);
        CompressedCardViz cardViz = cardObj.GetComponent<CompressedCardViz>();
        cardViz.cardViz.card = card;
        cardViz.cardViz.descriptionShower = cardDescriptionShower;
        cardViz.transform.SetParent(gameObject.transform, false);
        cardViz.transform.SetSiblingIndex(0);
        cards.Add(cardViz);
        // A new entry counts as two copies, so count rises by 2.
        AddToCardCount();
        AddToCardCount();
        return;
    }

    public void RemoveCard(Card card) {
        foreach (CompressedCardViz viz in cards) {
            if (viz.cardViz.card.id == card.id) {
                // One copy always comes off the total. When RemoveOne reports the entry gone, a
                // second copy comes off, matching the two added in AddCard.
                RemoveFromCardCount();
                bool removed = viz.RemoveOne();
                if (removed) {
                    cards.Remove(viz);
                    RemoveFromCardCount();
                }
                return;
            }
        }
    }
}
