/*
 * Base for scene components that Deck calls with itself after each change.
 */
using UnityEngine;

public abstract class DeckObserver : MonoBehaviour
{
    public abstract void UpdateDeck(Deck deck);
}
