/*
 * Manages the player-name fields shown before a game. It starts with three fields, adds and
 * removes fields on request, renumbers their positions, and shows remove buttons only above three
 * fields. Update shows the confirm button when all fields are filled and the skip button when any
 * field is empty. Both confirm and skip hide the panel first. Confirm then passes the names to
 * GameController.StartGame, and skip calls StartGame with no names.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NameInputPanel : MonoBehaviour {

    public GameController controller;

    public GameObject inputsContainer;

    public GameObject nameInputPrefab;
    public Button confirmButton;
    public Button skipButton;

    public List<NameInput> nameInputs;
    TouchScreenKeyboard currentActiveKeyboard;
    /// <summary>
    /// This is the fewest fields kept: remove buttons are hidden at this count, so the list cannot
    /// shrink below it through those buttons.
    /// </summary>
    private readonly int minPlayerNumber = 3;
    private bool hasAnUpdate = true;

    /// <summary>
    /// CloseKeyboard sets this to false, so the next SelectNextInputField call does nothing except
    /// reset it to true.
    /// </summary>
    private bool reopenKeyboard = true;

    void Start() {
        nameInputs = new List<NameInput>();
        for (int i = 0; i < minPlayerNumber; i++) {
            AddNameInput();
        }
    }

    void Update() {
        if (hasAnUpdate) {
            foreach (NameInput nI in nameInputs) {
                if (nI.IsEmpty()) {
                    confirmButton.gameObject.SetActive(false);
                    skipButton.gameObject.SetActive(true);
                    return;
                }
            }
            confirmButton.gameObject.SetActive(true);
            skipButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the keyboard on the first empty field in list order, or closes the keyboard once every
    /// field is filled.
    /// </summary>
    public void SelectNextInputField() {
        if (!reopenKeyboard) {
            reopenKeyboard = true;
            return;
        }
        bool foundEmpty = false;
        foreach (NameInput nI in nameInputs) {
            if (nI.IsEmpty()) {
                nI.OpenKeyboard();
                currentActiveKeyboard = nI.inputField.touchScreenKeyboard;
                foundEmpty = true;
                break;
            }
        }
        if (!foundEmpty) {
            CloseKeyboard();
        }
    }

    public void CloseKeyboard() {
        reopenKeyboard = false;
        if (currentActiveKeyboard != null) {
            currentActiveKeyboard.active = false;
            currentActiveKeyboard = null;
        }
    }

    void SetAllRemoveButtons() {
        bool active = nameInputs.Count > minPlayerNumber;
        for (int i = 0; i < nameInputs.Count; i++) {
            NameInput nI = nameInputs[i];
            nI.SetRemoveButtonActive(active);
            nI.UpdatePosition(i);
        }
    }

    public void AddNameInput() {
        GameObject gO = Instantiate(nameInputPrefab);
        NameInput nI = gO.GetComponent<NameInput>();
        nameInputs.Add(nI);
        // This first position uses the new count, but SetAllRemoveButtons then renumbers every
        // field by its zero-based index.
        nI.UpdatePosition(nameInputs.Count);
        nI.inputController = this;
        gO.transform.SetParent(inputsContainer.transform, false);
        // childCount already includes the new field, so this puts it just before the child that
        // was last before it was added.
        gO.transform.SetSiblingIndex(inputsContainer.transform.childCount - 2);
        nI.SetRemoveButtonActive(true);
        SetAllRemoveButtons();
        hasAnUpdate = true;
    }

    public void RemoveNameInput(NameInput nameInput) {
        nameInputs.Remove(nameInput);
        nameInput.transform.SetParent(null);
        Destroy(nameInput.gameObject);
        SetAllRemoveButtons();
        hasAnUpdate = true;
    }

    public void SkipNameInput() {
        gameObject.SetActive(false);
        controller.StartGame();
    }

    public void ConfirmNames() {
        gameObject.SetActive(false);
        List<string> names = new List<string>();
        foreach (NameInput i in nameInputs) {
            names.Add(i.GetName());
        }
        controller.StartGame(names);
    }
}
