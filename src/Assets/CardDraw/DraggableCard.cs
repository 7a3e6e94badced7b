/*
 * Lets InteractableDeck load a card into its CardViz and switch its Animation between the named
 * drawn and bobbing clips.
 */
using UnityEngine;

public class DraggableCard : MonoBehaviour
{
    public InteractableDeck interactableDeck;
    public CardViz cardViz;
    public Animation myAnimation;

    public void LoadCard(Card c)
    {
        cardViz.LoadCard(c);
    }

    public void PlayCardDrawnAnimation(){
        myAnimation.CrossFade("CardDrawn");
    }

    public void PlayBobbingAnimation(){
        myAnimation.CrossFade("CardBobbing");
    }

    public void StopBobbingAnimation(){
        myAnimation.Stop();
    }


}
