/*
 * Card data asset whose effectName selects, through GameEffect, the code run before and after the
 * card is drawn. Copy makes a new instance with the same five fields.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Card")]
public class Card : ScriptableObject
{
    public int id;
    public string cardName;
    public string description;
    public string spriteName;
    public string effectName;

    public void ApplyEffectBefore(GameController controller)
    {
        // An effectName with no known effect does nothing.
        GameEffect.RunEffectBefore(effectName, controller, this);
    }

    public void ApplyEffectAfter(GameController controller)
    {
        GameEffect.RunEffectAfter(effectName, controller, this);
    }

    public Card Copy()
    {
        var result = CreateInstance<Card>();
        result.id = this.id;
        result.cardName = this.cardName;
        result.description = this.description;
        result.spriteName = this.spriteName;
        result.effectName = this.effectName;
        return result;
    }
}
