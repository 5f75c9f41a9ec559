/*
 * Smooths the frame time. Each GUI pass writes the frame time in milliseconds and the frame rate
 * both to a UI Text and to an immediate-mode label along the top-left of the screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSCounter : MonoBehaviour
{
    public Text fpsTexfield;
    float deltaTime = 0.0f;

    void Update()
    {
        // Moves the average a tenth of the way toward the latest frame time. For example, an
        // average of 0.020 s and a frame of 0.030 s give 0.021 s.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }


    void OnGUI()
    {

        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        // Label height and font size are both 2% of the screen height with integer division, so a
        // 1080-pixel screen gives 21.
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        fpsTexfield.text = text;
        GUI.Label(rect, text, style);
    }
}
