/*
 * Plays the card-draw animation on this object after loading the given card into a separate
 * CardViz.
 */
using UnityEngine;

public class CardDrawAnimator : MonoBehaviour
{
    public GameObject deckVizObject;
    public GameObject cardVizObject;

    Animation cardDrawAnimator;
    CardViz cardViz;


    void Start()
    {
        cardViz = cardVizObject.GetComponent<CardViz>();
        cardDrawAnimator = gameObject.GetComponent<Animation>();
    }

    public bool isPlaying(){
        return cardDrawAnimator.isPlaying;
    }

    public void StartAnimation(Card c){
        // A call made while the animation is playing is dropped entirely, so the card is not
        // loaded either.
        if(!cardDrawAnimator.isPlaying){
            cardViz.LoadCard(c);
            cardDrawAnimator.Play("CardDrawAnimation");
        }
    }
}
