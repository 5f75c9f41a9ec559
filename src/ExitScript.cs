/*
 * Button handlers for a quit prompt: "yes" quits the application, while "no" returns without doing
 * anything.
 */
using UnityEngine;

public class ExitScript : MonoBehaviour
{
    public void PushYes()
    {
        Application.Quit();
    }

    public void PushNo()
    {
        return;
    }

}
