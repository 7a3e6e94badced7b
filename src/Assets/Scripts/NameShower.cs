/*
 * Shows one player's name and icon at a time, cycling through the list given to SetUp. Next passes
 * the current index and name to controller.currentNameShower, advances the index with wrap-around
 * and redisplays. When a name is already showing, the fade animation plays and the new name is
 * swapped in later through Invoke.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NameShower : MonoBehaviour {

    public GameController controller;

    public Text nameText;
    public Image icon;

    public Animation myAnimation;

    private List<string> names;

    private int currentPlayerIndex;

    private bool isOpen;

    void Start() {
        currentPlayerIndex = 0;
        if (names == null) {
            gameObject.SetActive(false);
        } else {
            gameObject.SetActive(true);
        }
    }

    public void SetUp(List<string> names) {
        Debug.Log("Setting up");
        this.names = names;
        gameObject.SetActive( true );
        UpdatePlayer();
    }

    public void UpdatePlayer() {
        if (names != null) {
            if (isOpen) {
                myAnimation.Play("NextNameFade");
                // The delay is 10/60 of a second, about 0.167 s. ShowNextName reads
                // currentPlayerIndex when it runs, not now.
                Invoke("ShowNextName", 10f / 60f);
            } else {
                ShowNextName();
            }
        }
    }

    void ShowNextName() {
        nameText.text = names[currentPlayerIndex];
        icon.sprite = GameController.GetPlayerIcon(currentPlayerIndex);
        myAnimation.Play("NextNameShow");
        isOpen = true;
    }

    int NextIndex(int i) {
        // Wraps to 0 after the last name; for example, with 3 names an index of 2 gives 0.
        return (i < names.Count - 1 ? i + 1 : 0);
    }

    int PreviousIndex(int i) {
        return (i > 0 ? i - 1 : names.Count - 1);
    }

    public void Next() {
        if (names != null) {
            controller.currentNameShower.UpdatePlayer(currentPlayerIndex, names[currentPlayerIndex]);
            currentPlayerIndex = NextIndex(currentPlayerIndex);
            UpdatePlayer();
        }
    }
}
