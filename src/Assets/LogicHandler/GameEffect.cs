/*
 * Maps an effect name to one shared Effect instance, created on first use and cached for every
 * later card with that name.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameEffect
{
    static Dictionary<string, Effect> effectDict = new Dictionary<string, Effect>();

    public static void RunEffectBefore(string effect, GameController controller, Card c)
    {
        Effect ef = GetEffect(effect);
        if(ef != null)
        {
            ef.ApplyBefore(controller, c);
        }
    }

    public static void RunEffectAfter(string effect, GameController controller, Card c)
    {
        Effect ef = GetEffect(effect);
        if(ef != null)
        {
            ef.ApplyAfter(controller, c);
        }
    }

    private static Effect GetEffect(string effectName)
    {
        // A null or unknown name makes NewEffect return null, which is not cached, so each such
        // lookup goes through the switch again.
        if(effectName != null && effectDict.ContainsKey(effectName))
        {
            return effectDict[effectName];
        }
        Effect e = NewEffect(effectName);
        if(e != null)
        {
            effectDict.Add(effectName, e);
        }
        return e;
    }

    private static Effect NewEffect(string effectName)
    {
        switch (effectName)
        {
            case "effect_king":
                return new KingEffect();
        }
        return null;
    }
}
