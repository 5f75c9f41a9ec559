using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds a target scene name; Go loads that scene.
/// </summary>
public class SceneLink : MonoBehaviour
{
    public string SceneName;
    public void Go()
    {
        SceneManager.LoadScene(SceneName);
    }
}
