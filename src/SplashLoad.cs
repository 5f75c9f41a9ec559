/*
 * Allows background running, sets Chinese as the language, then loads the Game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashLoad : MonoBehaviour {


    private void Start() {
        Application.runInBackground = true;
        Localisation.CurrentLanguage = Languages.Chinese;
        SceneManager.LoadScene("Game");
    }
}
