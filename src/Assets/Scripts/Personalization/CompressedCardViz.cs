/*
 * Shows one card entry of a compressed deck with a copy count. The count starts at 2, can grow to
 * 6, and moves the entry to the top when it increases. Removal goes through the parent
 * CompressedDeckViz.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompressedCardViz : MonoBehaviour {

    public Text countText;
    public CardViz cardViz;

    private int count = 2;
  
    void Start() {
        UpdateText();
    }
    
    public void UpdateText() {
        if (countText != null) {
            countText.text = "" + count;
        }
    }

    public int Count() {
        return count;
    }
    
    public bool AddOne() {
        if (count < 6) {
            transform.SetSiblingIndex(0);
            count += 1;
            UpdateText();
            return true;
        }
        return false;
    }

    public bool RemoveOne() {
        // Going from 2 to 1 destroys the entry and returns true; higher counts only refresh the
        // text.
        count -= 1;
        if (count == 1) {
            Destroy(gameObject);
            return true;
        }
        UpdateText();
        return false;
    }

    public void OnCardRemoveClick() {
        if (cardViz.card.id == 13 && count == 2) {
            return;
        }
        CompressedDeckViz deck = gameObject.transform.parent.GetComponent<CompressedDeckViz>();
        deck.RemoveCard(cardViz.card);
    }
}
