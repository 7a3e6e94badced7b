/*
 * One player-name field inside NameInputPanel. Finishing an edit asks the panel to select the next
 * field after 0.1 s, and the icon follows the player's position. Names are read trimmed, so an
 * entry of only whitespace counts as empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameInput : MonoBehaviour
{
    public NameInputPanel inputController;
    public Image playerIcon;
    public InputField inputField;
    public Button removeButton;

    void Start(){
        // The listener is registered in Start, and each end of edit schedules NextInput through
        // Invoke by name.
        inputField.onEndEdit.AddListener(NextInputListener);
    }

    public void OpenKeyboard(){
        inputField.Select();
    }

    void NextInputListener(string input){
        Invoke("NextInput", 0.1f);
    }

    void NextInput()
    {
        Debug.Log("End Edit");
        inputController.SelectNextInputField();
    }

    public void UpdatePosition(int position)
    {
        playerIcon.sprite = GameController.GetPlayerIcon(position);
    }

    public bool IsEmpty(){
        return inputField.text.Trim() == string.Empty;
    }

    public string GetName(){
        return inputField.text.Trim();
    }

    public void SetRemoveButtonActive(bool b){
        removeButton.gameObject.SetActive(b);
    }

    public void OnRemoveClicked(){
        inputController.RemoveNameInput(this);
    }
}
