/*
 * Plays the crown animation and shows the lit-crown image; nothing here turns the image off again.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrownShower : MonoBehaviour
{    
    public Image lightedUpCrownImage;
    public void LightUp()
    {
        var animation = GetComponent<Animation>();
        animation.Play("CrownAnimator");
        lightedUpCrownImage.gameObject.SetActive(true);
    }
}
