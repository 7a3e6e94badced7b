/*
 * Runs the main menu. On start it plays the attached animation and has DeckManager load all cards.
 * The three mode buttons each load a deck through DeckManager and then switch to the game scene.
 * Other buttons open the custom or all-cards scenes, or the tutorial panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {
    public TutorialPanel tutorialPanel;
    private Animation myAnimation;

    void Start() {
        myAnimation = GetComponent<Animation>();
        myAnimation.Play();
        DeckManager.LoadAllCards();
    }

    void Update() {
        // Escape is ignored here while the tutorial reports it is open, and TutorialPanel listens
        // for the same key to close itself.
        if (Input.GetKeyDown(KeyCode.Escape) && !tutorialPanel.isOpen) {
            Application.Quit();
        }
    }

    public void OnBasicModeClick() {
        DeckManager.LoadBasicDeck();
        SceneManager.LoadScene(Properties.SceneNumber.GAME);
    }

    public void OnClassicModeClick() {
        DeckManager.LoadClassicDeck();
        SceneManager.LoadScene(Properties.SceneNumber.GAME);
    }

    public void OnMasterModeClick() {
        DeckManager.LoadMasterDeck();
        SceneManager.LoadScene(Properties.SceneNumber.GAME);
    }

    public void OnPersonalizedClick() {
        SceneManager.LoadScene(Properties.SceneNumber.CUSTOM);
    }

    public void OnAllCardsButtonClick() {
        SceneManager.LoadScene(Properties.SceneNumber.ALL_CARDS);
    }

    public void OnTutorialClick() {
        tutorialPanel.OpenPanel();
    }

}
