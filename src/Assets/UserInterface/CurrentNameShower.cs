/*
 * Shows the current player's name and icon in an animated panel. If the panel is open, an update
 * closes it and reopens it 1/3 s later with the new player. OpenPanel reads the stored fields when
 * it runs, so it shows the latest values given.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentNameShower : MonoBehaviour
{
    public Image iconL;
    public Image iconR;
    public Text playerName;
    public Animation myAnimation;

    bool isOpen;
    int currentPosition;
    string currentName;

    public void UpdatePlayer(int position, string name)
    {
        currentPosition = position;
        currentName = name;
        if(isOpen){
            ClosePanel();
        }else{
            OpenPanel();
        }
    }

    public void ClosePanel()
    {
        isOpen = false;
        myAnimation.Play("CurrentNameClose");
        Invoke("OpenPanel", 1f/3);       
    }

    public void OpenPanel()
    {
        Sprite icon = GameController.GetPlayerIcon(currentPosition);
        iconL.sprite = icon;
        iconR.sprite = icon;
        playerName.text = currentName;
        myAnimation.Play("CurrentNameOpen");
        isOpen = true;
    }
}
