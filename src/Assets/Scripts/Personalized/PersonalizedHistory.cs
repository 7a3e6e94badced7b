/*
 * Keeps the most recently added personalized decks, capped at 20, and asks DeckManager to save
 * after each addition. GetHistory returns them as a stack, so the newest deck pops first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(menuName = "History")]
public class PersonalizedHistory : ScriptableObject {
    private List<Deck> history = new List<Deck>();

    public void LoadHistory(List<Deck> decks) {
        history = new List<Deck>();
        foreach (Deck deck in decks) {
            history.Add(deck);
        }
    }

    public void AddDeck(Deck deck) {
        history.Add(deck);
        if (history.Count > 20) {
            // For example, at 21 entries the oldest deck, at index 0, is dropped.
            history.RemoveAt(0);
        }
        DeckManager.SaveHistory();
    }

    public List<Deck> GetDeckList() {
        // Returns the live list, not a copy.
        return history;
    }
    
    public Stack<Deck> GetHistory() {
        Stack<Deck> pile = new Stack<Deck>();
        foreach (Deck deck in history) {
            pile.Push(deck);
        }
        return pile;
    }
}
