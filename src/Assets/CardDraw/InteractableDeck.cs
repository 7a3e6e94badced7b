/*
 * Shows the current deck as a stack of drag-and-drop cards and turns a drop on the card panel into
 * a draw on GameController. A press takes the top card and moves it to the canvas, and Update
 * makes it follow the pointer until release. The drop then either plays the drawn animation and
 * calls controller.Draw, or puts the card back. canDraw stays false from the press until
 * FinishCardDraw, so a second drag cannot start in the middle of a draw. Invoke names methods by
 * string, so renaming OnCardDrawn, FinishCardDraw or DestroyCardDrawn breaks the timed chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class InteractableDeck : MonoBehaviour, IPointerDownHandler
{
    public GameController controller;
    public GameObject cardContainer;
    public GameObject draggableCardPrefab;

    /// <summary>
    /// A press always acts on the top of this stack, and a card is removed from it only in
    /// DestroyCardDrawn.
    /// </summary>
    Stack<DraggableCard> draggableCards;

    bool isHolding;
    bool isOverCardPanel;

    float zSeparation = 0.5f;

    int numberOfCardViz = 20;

    bool canDraw = true;

    void Start()
    {
        if(DeckManager.currentDeck == null){
            return;
        }
        draggableCards = new Stack<DraggableCard>();
        // Only about numberOfCardViz cards stay visible. interval is the card count divided by 20,
        // at least 1: 45 cards give interval 2, so the cards at stack indices 0, 2, …, 44 (23 of
        // them) show and the rest are hidden.
        int interval = Mathf.Max(1, DeckManager.currentDeck.cards.Count / numberOfCardViz);
        foreach (Card c in DeckManager.currentDeck.cards)
        {
            GameObject draggableCardPrefabObject = Instantiate(draggableCardPrefab);
            DraggableCard draggableCard = draggableCardPrefabObject.GetComponent<DraggableCard>();
            draggableCard.LoadCard(c);
            draggableCard.interactableDeck = this;
            // Each card sits 0.5 further toward negative z than the one below it, according to its
            // index in the stack; SetParent with false keeps this local position.
            draggableCard.transform.localPosition = new Vector3(0, 0, -draggableCards.Count * zSeparation);
            draggableCard.transform.SetParent(transform, false); 
            if(draggableCards.Count % interval != 0){
                draggableCard.gameObject.SetActive(false);
            }       
            draggableCards.Push(draggableCard);
        }
        PlayFirstCardBobbingAnimation();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(canDraw && draggableCards != null && draggableCards.Count > 0)
        {
            canDraw = false;
            isHolding = true;
            var draggableCard = draggableCards.Peek();
            draggableCard.StopBobbingAnimation();
            draggableCard.transform.SetParent(controller.myCanvas.transform, false);
        }
    }

    void Update(){
        if (isHolding)
        {
            if (Input.GetMouseButtonUp(0))
            {
                isHolding = false;
                if (isOverCardPanel)
                {
                    OnDropOnCardPanel();
                }
                else
                {
                    OnDropEveryWhereElse();
                }   
            }
            else
            {
                DraggableCard draggableCard = draggableCards.Peek();
                Vector3 mousePosition = Input.mousePosition;
                // z is the camera-to-canvas distance, so ScreenToWorldPoint places the card on the
                // canvas plane under the pointer.
                mousePosition.z = controller.myCanvas.transform.position.z - Camera.main.transform.position.z;
                Vector3 screenPosition = Camera.main.ScreenToWorldPoint(mousePosition);
                draggableCard.transform.position = screenPosition;
                isOverCardPanel = RectTransformUtility.RectangleContainsScreenPoint(
                    cardContainer.GetComponent<RectTransform>(), mousePosition, Camera.main);
                if (isOverCardPanel)
                {
                    draggableCard.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                }
                else
                {
                    draggableCard.transform.localScale = new Vector3(1f, 1f, 1f);
                }
            }
        }
    }

    void OnDropOnCardPanel()
    {
        var draggableCard = draggableCards.Peek();
        draggableCard.PlayCardDrawnAnimation();

        Invoke("OnCardDrawn", 1.0f / 6);
    }

    void OnDropEveryWhereElse()
    {
        var draggableCard = draggableCards.Peek();
        draggableCard.transform.SetParent(transform, false);
        draggableCard.transform.localPosition = new Vector3(0, 0, -draggableCards.Count * zSeparation);
        FinishCardDraw();
    }


    public void PlayFirstCardBobbingAnimation()
    {
        if(draggableCards != null && draggableCards.Count > 0)
        {
            var card = draggableCards.Peek();
            // Activated because Start may have hidden this card by the interval rule.
            card.gameObject.SetActive(true);
            card.PlayBobbingAnimation();
        }
    }

    public void StopCardBobbing(){
        if(draggableCards != null && draggableCards.Count > 0)
        {
            draggableCards.Peek().StopBobbingAnimation();
        }
    }


    public void OnCardDrawn(){
        controller.Draw();
        // DestroyCardDrawn runs at 1/6 s, before FinishCardDraw at 1/3 s, so bobbing and
        // re-enabled drawing apply to the card below the one just drawn.
        Invoke("FinishCardDraw", 1f/3);
        Invoke("DestroyCardDrawn", 1f/6); 
    }

    public void DestroyCardDrawn(){
        var cardDrawn = draggableCards.Pop();
        cardDrawn.transform.SetParent(null);
        Destroy(cardDrawn.gameObject);
    }

    public void FinishCardDraw()
    {
        PlayFirstCardBobbingAnimation();
        canDraw = true;
    }
}
