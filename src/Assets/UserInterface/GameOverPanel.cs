/*
 * Game-over panel that shows the controller's last displayed card and lets the player continue
 * only when the caller allows it. Cards with id 13 also get a shining animation 0.5 s after
 * opening and after closing starts. Invoke names methods by string, so "Disapear" must match the
 * method name.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour
{
    public GameController controller;
    public Text keepPlayingText;
    public Button continueButton;

    public Animation panelAnimation;

    public CardViz currentCardViz;

    public void OpenPanel(bool canContinue)
    {  
        currentCardViz.LoadCard(controller.activeCardVisualization.card);
        gameObject.SetActive(true);
        continueButton.interactable = canContinue;
        keepPlayingText.gameObject.SetActive(canContinue);
        panelAnimation.Play("OpenGameOverPanel");
        if(currentCardViz.card.id == 13)
        {
            Invoke("OpenShining", 0.5f);
        }
    }

    public void ClosePanel(){
        if(!panelAnimation.isPlaying)
        {
            panelAnimation.Play("CloseGameOverPanel");
            // Disabled only after the close clip's full length, so the animation finishes first.
            Invoke("Disapear", panelAnimation.GetClip("CloseGameOverPanel").length);
            if(currentCardViz.card.id == 13)
            {
                Invoke("CloseShining", 0.5f);
            }
        }
    }

    public void OpenShining()
    {
        panelAnimation.Play("OpenShining");
    }

    public void CloseShining()
    {
        panelAnimation.Play("CloseShining");
    }

    void Disapear(){
        gameObject.SetActive(false);
    }
}
