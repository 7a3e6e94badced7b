/*
 * Opens and closes the in-game options with animations and loads the menu scene on confirm. Escape
 * opens the options when they are closed and confirms the exit when they are open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitGameButton : MonoBehaviour
{
    bool closed = true;

    private void Update(){
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(closed){
                OnExitGameClick();
            }else{
                OnConfirmExitGameClick();
            }
        }
    }

    public void OnExitGameClick()
    {
        if(closed){
            Animation myAnim = gameObject.GetComponent<Animation>();
            // The closed flag flips even when the animation is skipped because another one is
            // playing.
            if(!myAnim.isPlaying){
                myAnim.Play("OpenIngameOptionsAnimation");
            }
            closed = false;
        }
    }

    public void OnCancelExitClick()
    {
        if(!closed){
            Animation myAnim = gameObject.GetComponent<Animation>();
            if(!myAnim.isPlaying){
                myAnim.Play("CloseIngameOptionsAnimation");
            }
            closed = true;
        }
    }

    public void OnConfirmExitGameClick()
    {
        SceneManager.LoadScene(Properties.SceneNumber.MENU);
    }
}
