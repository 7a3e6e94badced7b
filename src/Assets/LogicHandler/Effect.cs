/*
 * Base for card effects, with hooks run before and after a card is drawn, each given the
 * controller and the card.
 */
using UnityEngine;

public abstract class Effect
{
    public abstract void ApplyBefore(GameController controller, Card c);
    public abstract void ApplyAfter(GameController controller, Card c);
}
