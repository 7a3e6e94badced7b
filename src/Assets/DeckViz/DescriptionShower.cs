/*
 * Puts a card's description into the text and shows the panel; a null card is ignored and leaves
 * the panel as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class DescriptionShower : MonoBehaviour
{
    public Text description;

    public void ShowDescription(Card c){
        if(c == null){
            return;
        }
        description.text = c.description;
        gameObject.SetActive(true);
    }

}
