/*
 * Runs a game over DeckManager's deck. Draw takes the front card, moves NameShower to the next
 * player, runs the card's before-effect and starts the draw animation. 1/3 s later it shows the
 * card, runs the after-effect and checks for game over. Kings counted at Start size the crown
 * panel; each OnKingDrawn lights the next crown and ends the game when all are drawn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public Canvas myCanvas;
    public CardDrawAnimator cardDrawAnimator;
    
    public CardViz activeCardVisualization;
    public NameShower nameShower;
    public NameInputPanel playerNamesInputPanel;
    public GameOverPanel gameOverPanel;
    public CrownShowerPanel crownShowerPanel;
    public CurrentNameShower currentNameShower;
    public DeckViz deckViz;

    public AudioClip kingDrawSound;
    AudioSource audioSource;

    bool gameOverPanelHasAppeared;



    Deck deck;
    Card currentCard;
    public int totalKingNumber;
    public int drawnKingNumber;

    private int NumberOfKings(Deck d)
    {
        int result = 0;
        foreach(Card c in d.cards)
        {
            // Only cards with id 13 are counted; this total feeds KingEffect's level and the
            // game-over check in OnKingDrawn.
            if(c.id == 13)
            {
                result++;
            }
        }
        return result;
    }

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        gameOverPanelHasAppeared = false;

        
        deck = DeckManager.currentDeck;
        if (deck != null)
        {    
            deckViz.Observe(deck);
            // Notifies right after subscribing so DeckViz shows the starting count before any
            // draw.
            deck.Notify();
            totalKingNumber = NumberOfKings(deck);
            drawnKingNumber = 0;
            crownShowerPanel.SetUp(totalKingNumber);
        }

        activeCardVisualization.gameObject.SetActive(false);

        playerNamesInputPanel.controller = this;
        playerNamesInputPanel.gameObject.SetActive(true);

        gameOverPanel.controller = this;
    }

    public void StartGame(List<string> names)
    {
        nameShower.SetUp(names);
        StartGame();
    }

    public void StartGame()
    {
        
    }

    public void Draw()
    {
        // The isPlaying check keeps a draw from starting while the previous draw animation runs;
        // both InteractableDeck and DeckViz.OnClick call Draw.
        if (deck != null && !cardDrawAnimator.isPlaying())
        {
            currentCard = deck.DrawCard();
            if(currentCard != null)
            {
                nameShower.Next();
                // The before-effect runs before the animation loads the card, so a sprite change
                // such as KingEffect's is what appears.
                currentCard.ApplyEffectBefore(this);
                AnimateCardDraw(currentCard);
                Invoke("OnDrawCardAnimationEnd", 1f / 3f);
            }
        }
    }

    void OnDrawCardAnimationEnd(){
        activeCardVisualization.gameObject.SetActive(true);
        activeCardVisualization.LoadCard(currentCard);
        currentCard.ApplyEffectAfter(this);
        if (deck.cards.Count == 0)
        {
            GameOver();
        }
    }

    public void AnimateCardDraw(Card c){
        cardDrawAnimator.StartAnimation(c);
    }

    public void OnKingDrawn()
    {
        // The index is the count before the increment, so the first king lights crown 0.
        crownShowerPanel.LightUp(drawnKingNumber);
        audioSource.PlayOneShot(kingDrawSound);
        drawnKingNumber++;
        if (drawnKingNumber == totalKingNumber)
        {
            GameOver();
        }
    }

    public void GameOver()
    {
        // Opens on the first game over, and on any later one once the deck is empty; continuing is
        // allowed while cards remain.
        if (!gameOverPanelHasAppeared || deck.cards.Count == 0)
        {
            gameOverPanel.OpenPanel(deck.cards.Count > 0);
        }
        gameOverPanelHasAppeared = true;
    }

    public void ExitGame()
    {
        SceneManager.LoadScene(Properties.SceneNumber.MENU);
    }

    public static Sprite GetPlayerIcon(int pos)
    {
        return Resources.Load<Sprite>("Icons/player_icon_" + pos % 5);
    }
}
