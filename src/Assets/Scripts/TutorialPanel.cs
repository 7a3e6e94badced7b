/*
 * Shows or hides the tutorial object and records the state in isOpen, which MainMenu reads. Escape
 * closes the panel.
 */
using UnityEngine;

public class TutorialPanel : MonoBehaviour {

    public GameObject tutorialPanel;

    public bool isOpen;

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            ClosePanel();
        }
    }

    public void ClosePanel() {
        tutorialPanel.SetActive(false);
        isOpen = false;
    }

    public void OpenPanel() {
        tutorialPanel.SetActive(true);
        isOpen = true;
    }

}
