/*
 * Fits the scene camera to the screen once, at startup. Start shows InitializeMenu.Aspect in textA
 * and sets the camera's orthographic size from a chain of aspect bands. It then reads the saved
 * "Buttons" preference: on "01" it has MenuNavigate enlarge the level buttons and moves gameStart2
 * 70 units right.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CameraAspect : MonoBehaviour {						// класс подгонки под размер экрана

	public MenuNavigate bigButtons;							// расширение кнопок уровней
	public RectTransform mainCanvas;
	public Transform BackgroundBlack;
	public Transform rightBorder;
	public Transform leftBorder;
	public Transform mainCamera;
	public Transform menuCanvas;
	public Transform PauzSprite;
	public Transform EndGameSprite;
	public RectTransform BgrGStart;
	public RectTransform ScreenScore;
	public Transform BackScreen;
	public Camera camera;
	public Text textA;
	public GameObject MainCanvas;
	public GameObject gameStart2;

	void Start()
	{
		textA.text = InitializeMenu.Aspect.ToString();		// выводим размер ширины к высоте на экран
		

        // Every band check runs in turn with strict bounds, so a later match overrides an earlier
        // one. A value sitting exactly on a bound, such as 1.55 or 1.7, matches none and keeps the
        // size set in the scene; 1.5, 1.6 and 2 have their own exact checks below.
        if(InitializeMenu.Aspect<1.6f&&InitializeMenu.Aspect>1.55f)				// отзум камеры (приближение). так условия необходимы для того, чтобы экран выглядел
        {																		// хорошо при любом реальном разрешении экрана телефона
            camera.orthographicSize = 570;
        }
        if (InitializeMenu.Aspect < 1.65f && InitializeMenu.Aspect > 1.6f)
        {
            camera.orthographicSize = 510;
        }
        if (InitializeMenu.Aspect < 1.55f && InitializeMenu.Aspect > 1.45f)
        {
            camera.orthographicSize = 725;
        }
        if (InitializeMenu.Aspect < 1.7f && InitializeMenu.Aspect > 1.65f)
        {
            camera.orthographicSize = 630;
        }
        if (InitializeMenu.Aspect < 1.75f && InitializeMenu.Aspect > 1.7f)
        {
            camera.orthographicSize = 470;
        }
        if (InitializeMenu.Aspect < 1.8f && InitializeMenu.Aspect > 1.75f)
        {
            camera.orthographicSize = 450;
        }
        // Repeats the 1.65 to 1.7 band after the first check, so an aspect of 1.67 ends at 480,
        // not 630.
        if (InitializeMenu.Aspect < 1.7f && InitializeMenu.Aspect > 1.65f)
        {
            camera.orthographicSize = 480;
        }
        if (InitializeMenu.Aspect < 1.85f && InitializeMenu.Aspect > 1.8f)
        {
            camera.orthographicSize = 460;
        }
        if (InitializeMenu.Aspect < 1.35f && InitializeMenu.Aspect > 1.3f)
        {
            camera.orthographicSize = 610;
        }
        if (InitializeMenu.Aspect == 1.5f)
        {
            camera.orthographicSize = 540;
        }
		if (InitializeMenu.Aspect == 1.6f)
		{
			camera.orthographicSize = 500;
		}
        if (InitializeMenu.Aspect == 2f)
        {
            camera.orthographicSize = 450;
        }
        if (InitializeMenu.Aspect < 0.45f && InitializeMenu.Aspect > 0.4f)
        {
            camera.orthographicSize = 670;
        }
		// Only the exact string "01" selects the enlarged button layout; any other stored value
		// takes the else branch.
		if (PlayerPrefs.GetString("Buttons") == "01")
		{
			bigButtons.bigButtons();
			gameStart2.transform.position += new Vector3(70, 0, 0);
		}
		else
		{
			gameStart2.transform.position += new Vector3(70, 0, 0);
			gameStart2.transform.position -= new Vector3(70, 0, 0);
		}
        
	}
}                
