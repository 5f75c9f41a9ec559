using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds a target scene name, and Go does nothing with it.
/// </summary>
public class SceneLink : MonoBehaviour
{
    public string SceneName;
    public void Go()
    {
    }
}
