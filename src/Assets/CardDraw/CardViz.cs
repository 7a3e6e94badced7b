/*
 * Shows a card's front image and, every frame, turns a backside image on or off as the object's Y
 * rotation passes the half-turn. LoadCard takes the sprite from DeckManager's cache when the name
 * is there, and otherwise loads it from Resources.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardViz : MonoBehaviour
{
    public Image image;
    public Image backsideImage;
    public Card card;
    public DescriptionShower descriptionShower;

    bool isTurned;

    private void Start(){
        AdjustToCardRotation();
        LoadCard(card);
    }

    void Update(){
        AdjustToCardRotation();
    }

    public void AdjustToCardRotation(){
        float currentY = transform.rotation.eulerAngles.y;
        // isTurned keeps SetActive from running every frame; it changes only when the angle
        // crosses 90 or 270. For example, y = 180 shows the backside and y = 300 hides it.
        if(isTurned){
            if(currentY < 90 || currentY >= 270){
                isTurned = false;
                backsideImage.gameObject.SetActive(false);
            }
        }else{
            if(currentY >= 90 && currentY < 270){
                isTurned = true;
                backsideImage.gameObject.SetActive(true);
            }
        }
    }

    public void LoadCard(Card c)
    {
        // A null card changes nothing, not even the active state.
        if(c != null){
            gameObject.SetActive(true);
            card = c;
            if(DeckManager.cardSprites != null &&  DeckManager.cardSprites.ContainsKey(c.spriteName)){
                image.sprite = DeckManager.cardSprites[c.spriteName];
            }else{
                image.sprite = Resources.Load<Sprite>("Cards/CardImages/" + c.spriteName);
            }
        }
    }

    public void OnClick(){
        Debug.Log("Card click");
        if(descriptionShower == null)
        {
            return;
        }
        Debug.Log("Card click");
        descriptionShower.ShowDescription(card);
    }

}
