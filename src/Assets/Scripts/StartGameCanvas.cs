/*
 * Plays the intro video and loads all cards through DeckManager. After five seconds it stops the
 * video and loads the menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class StartGameCanvas : MonoBehaviour {

    public VideoPlayer player;

    void Start() {
        player.Play();
        Invoke("LoadMenu", 5f);
        DeckManager.LoadAllCards();
    }
    
    void LoadMenu() {
        player.Stop();
        SceneManager.LoadScene(Properties.SceneNumber.MENU);
    }
}
