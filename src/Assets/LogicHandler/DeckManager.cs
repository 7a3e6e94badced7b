/*
 * Loads every card asset from Resources once, keeps them sorted by id with their sprites keyed by
 * sprite name, and lazily builds an id lookup over that list. It sets the current deck by copying
 * and shuffling a preset or a chosen deck. The personalized deck history is stored in PlayerPrefs
 * as JSON of card id lists through nested serializable wrappers, and decks are rebuilt from ids
 * through the id lookup. LoadHistory or GetRecentHistory must run before LoadPersonalizedDeck,
 * because history starts null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DeckManager
{
    static PersonalizedHistory history;
    public static Deck currentDeck;


    static Dictionary<int, Card> cardDict;
    static List<Card> allCards;
    public static Dictionary<string, Sprite> cardSprites;


    public static void LoadAllCards(){
        // A non-null list means loading already happened, so later calls reuse the cached cards
        // and sprites.
        if(allCards != null){
            return;
        }
        allCards = new List<Card>();
        cardSprites = new Dictionary<string, Sprite>();
        var loadedCards = Resources.LoadAll<Card>("Cards/");
        foreach(var c in loadedCards){
            // The list holds new runtime instances with copied fields, not the loaded assets
            // themselves.
            var card = ScriptableObject.CreateInstance<Card>();
            card.id = c.id;    
            card.cardName = c.cardName;
            card.description = c.description;
            card.effectName = c.effectName;
            card.spriteName = c.spriteName;
            allCards.Add(card);
            string path = "Cards/CardImages/" + card.spriteName;
            // Cards that share a spriteName write the same key.
            cardSprites[card.spriteName] = Resources.Load<Sprite>(path);
        }
        // Sorting gives a fixed order whatever order Resources returns, e.g. ids 5, 1, 3 become 1,
        // 3, 5.
        allCards.Sort((x, y) => x.id.CompareTo(y.id));
    }

    public static List<Card> AllCards(){
        LoadAllCards();
        return allCards;
    }

    public static Dictionary<int, Card> GetCardDict(){
        if(cardDict == null){
            cardDict = new Dictionary<int, Card>();
            foreach(Card c in AllCards()){
                // Dictionary.Add throws ArgumentException if two cards share an id.
                cardDict.Add(c.id, c);
            }
        }
        return cardDict;
    }

    /// <summary>
    /// Holds a deck as card ids only. In ToDeck, an id missing from GetCardDict throws
    /// KeyNotFoundException.
    /// </summary>
    [Serializable]
    class IntDeck{
        [SerializeField]
        private List<int> intDeck = new List<int>();

        public IntDeck(Deck d){
            foreach(var c in d.cards){
                intDeck.Add(c.id);
            }
        }

        public Deck ToDeck(){
            var result =  ScriptableObject.CreateInstance<Deck>();
            foreach(var c in intDeck){
                result.AddCard(GetCardDict()[c]);
            }
            return result;
        }
    }


    /// <summary>
    /// Wraps the list in an object, because JsonUtility serializes an object's fields rather than a
    /// bare list.
    /// </summary>
    [Serializable]
    class IntDeckList{
        [SerializeField]
        private List<IntDeck> intDeckList = new List<IntDeck>();

        public IntDeckList(List<Deck> decks){
            foreach(var d in decks){
                intDeckList.Add(new IntDeck(d));
            }
        }

        public List<Deck> ToDeckList(){
            var result = new List<Deck>();
            foreach(var d in intDeckList){
                result.Add(d.ToDeck());
            }
            return result;
        }
    }

    public static void LoadBasicDeck(){
        // The loaded preset is copied before shuffling, so Shuffle works on the copy.
        currentDeck = Resources.Load<Deck>("PresetDecks/BasicDeck").Copy();
        currentDeck.Shuffle(); 
    }

    public static void LoadClassicDeck(){
        currentDeck =  Resources.Load<Deck>("PresetDecks/ClassicDeck").Copy();
        currentDeck.Shuffle(); 
    }

    public static void LoadMasterDeck(){
        currentDeck = Resources.Load<Deck>("PresetDecks/MasterDeck").Copy();
        currentDeck.Shuffle(); 
    }

    public static Stack<Deck> GetRecentHistory()
    {
        // The history is rebuilt from PlayerPrefs on each call, so decks added since the last
        // SaveHistory are dropped.
        LoadHistory();
        return history.GetHistory();
    }

    public static void LoadPersonalizedDeck(Deck d){
        // The deck goes into history before the copy is made.
        history.AddDeck(d);
        currentDeck = d.Copy();
        currentDeck.Shuffle();
    }

    public static void SaveHistory()
    {
        if(history == null)
        {
            return;
        }
        var intDeckList = new IntDeckList(history.GetDeckList());
        string json = JsonUtility.ToJson(intDeckList);
        PlayerPrefs.SetString("history", json);
    }

    public static void LoadHistory()
    {
        // With no saved key, history starts empty.
        history = ScriptableObject.CreateInstance<PersonalizedHistory>();
        if(PlayerPrefs.HasKey("history")){
            string json = PlayerPrefs.GetString("history");
            IntDeckList intDeckList = JsonUtility.FromJson<IntDeckList>(json);
            history.LoadHistory(intDeckList.ToDeckList());
        }
    }
}
