/*
 * Controls the custom-deck screen. On start it loads saved history through DeckManager and opens
 * the warning. AddCard forwards cards to the compressed deck view. Starting a game turns the "Deck
 * Content" view into a Deck, hands it to DeckManager and loads the game scene. Escape or Back
 * returns to the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PersonalizationScreen : MonoBehaviour {
    public CompressedDeckViz compressedDeck;

    private Animation myAnimation;

    /// <summary>
    /// Guards the warning animations so each one plays only when the state actually changes.
    /// </summary>
    private bool isWarningOpen;

    void Start() {
        DeckManager.LoadHistory();
        myAnimation = GetComponent<Animation>();
        OpenWarning();
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            SceneManager.LoadScene(Properties.SceneNumber.MENU);
        }
    }

    public void AddCard(Card c) {
        if (compressedDeck != null) {
            compressedDeck.AddCard(c);
        }
    }

    public void OnBackButtonClick() {
        SceneManager.LoadScene(Properties.SceneNumber.MENU);
    }

    public void OnStartGameClicked() {
        CompressedDeckViz deck = GameObject.Find("Deck Content").GetComponent<CompressedDeckViz>();
        Deck toLoad = deck.ToDeck();
        DeckManager.LoadPersonalizedDeck(toLoad);
        SceneManager.LoadScene(Properties.SceneNumber.GAME);
    }
    
    public void CloseWarning() {
        if (!isWarningOpen) {
            return;
        }
        myAnimation.Play("WarningClose");
        isWarningOpen = false;
    }

    public void OpenWarning() {
        if (isWarningOpen) {
            return;
        }
        myAnimation.Play("WarningOpen");
        isWarningOpen = true;
    }
}
