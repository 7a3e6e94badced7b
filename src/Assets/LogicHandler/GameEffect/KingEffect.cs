/*
 * Before a king is shown, sets its spriteName from king1 to king6 by how many kings came before
 * it; afterwards tells the controller a king was drawn.
 */
using UnityEngine;

public class KingEffect : Effect
{
    public override void ApplyBefore(GameController controller, Card c){
        int totalKings = controller.totalKingNumber;
        float ratio = totalKings > 1 ? (float)controller.drawnKingNumber / (totalKings - 1) : 1;
        // With 4 kings and 2 already drawn, ratio is 0.667, so level = floor(3.33) + 1 = 4; the
        // last king gets 6.
        int level = Mathf.FloorToInt(ratio * 5) + 1;
        c.spriteName = "king" + level;
    }

    public override void ApplyAfter(GameController controller, Card c){
        controller.OnKingDrawn();
    }
}
