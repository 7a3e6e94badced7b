/*
 * Shows one saved deck in the history list along with its card count. A second click within 0.2
 * seconds of the first counts as a double click. A double click loads the deck into the
 * CompressedDeckViz on the object named "Deck Content". Update clears a pending first click once
 * the 0.2 seconds pass.
 */
using UnityEngine;
using UnityEngine.UI;

public class HistoryDeckViz : MonoBehaviour {
    public Text numberOfCards;
    public Deck deck;

    private bool oneClick = false;
    private bool timerRunning;
    private float timerForDoubleClick;

    void Start() {
        if (numberOfCards != null && deck != null) {
            numberOfCards.text = deck.cards.Count.ToString();
        }
    }

    public void OnHistoryDeckClick() {
        if (! oneClick) {
            Debug.Log("Click");
            oneClick = true;
            timerForDoubleClick = Time.time;
        } else {
            Debug.Log("Double Click");
            oneClick = false;
            OnHistoryDeckDoubleClick();
        }
    }

    void Update() {
        float delay = 0.2f;
        if (oneClick && Time.time - timerForDoubleClick > delay) {
            oneClick = false;
        }
    }

    private void OnHistoryDeckDoubleClick() {
        CompressedDeckViz deck = GameObject.Find("Deck Content").GetComponent<CompressedDeckViz>();
        deck.LoadDeck(this.deck);
    }
}
