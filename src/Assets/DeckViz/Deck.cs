/*
 * Holds an ordered list of cards drawn from the front and notifies the subscribed DeckObservers
 * after each add and each draw; Shuffle does not notify. maxNumberOfCards only grows, tracking the
 * largest count reached, and DeckViz uses it as the full-deck size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Deck")]
[Serializable]
public class Deck : ScriptableObject
{
    public List<Card> cards = new List<Card>();
    public int maxNumberOfCards;

    List<DeckObserver> observers = new List<DeckObserver>();

    public Deck Copy()
    {
        // The copy gets new Card copies and its own empty observer list, and AddCard sets its
        // maxNumberOfCards to the card count.
        var result = CreateInstance<Deck>();
        foreach(Card c in cards)
        {
            result.AddCard(c.Copy());
        }
        return result;
    }

    public void AddCard(Card c){
        cards.Add(c);
        maxNumberOfCards = Mathf.Max(maxNumberOfCards, cards.Count);
        Notify();
    }

    public Card DrawCard(){
        if(cards.Count > 0){
            Card c = cards[0];
            cards.RemoveAt(0);
            Notify();
            return c;
        }
        return null;
    }

    public Card Peek(){
        if(cards.Count > 0){
            return cards[0];
        }
        return null;
    }

    public void Shuffle(){
        int n = cards.Count;
        while (n > 1) {
            n--;
            // Random.Range with ints excludes the upper bound, so k lies in 0..n and a card may
            // stay in place, as a Fisher–Yates shuffle requires.
            int k = UnityEngine.Random.Range(0, n + 1);
            Card value = cards[k];
            cards[k] = cards[n];
            cards[n] = value;
        }
    }

    public void ClearAllObservers(){
        observers.Clear();
    }

    public void AddSubscriber(DeckObserver observer){
        observers.Add(observer);
    }

    public void Notify(){
        foreach(var o in observers){
            o.UpdateDeck(this);
        }
    }
}
