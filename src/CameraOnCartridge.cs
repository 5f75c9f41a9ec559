using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CameraOnCartridge : MonoBehaviour {

	public Camera mainCam;									// основная камера
	public Camera forCartridge;								// камера картриджа
	public GameObject Cartridge;							// объект-остановитель

	void Update()
	{
		// Lerp with deltaTime*4 closes about 4*dt of the gap each frame, so the sizes approach
		// each other without ever becoming exactly equal.
		if (forCartridge.orthographicSize != mainCam.orthographicSize)				// зуммим, если размеры камеры не одинаковые
		{
			forCartridge.orthographicSize = Mathf.Lerp(forCartridge.orthographicSize, mainCam.orthographicSize, Time.deltaTime * 4f);
		}
		// While the cartridge object sits more than 575 units above the main camera, it steps down
		// 50 per frame and the cartridge camera follows it at z -100.
		if (Cartridge.transform.position.y > mainCam.transform.position.y + 575)
		{
			Cartridge.transform.position = new Vector3(Cartridge.transform.position.x,Cartridge.transform.position.y-50,100);						// если камера вписалась, то возвращаем положение камер в изначальный вид
			Vector3 NexPos = new Vector3(Cartridge.transform.position.x, Cartridge.transform.position.y, -100);
			forCartridge.transform.position = NexPos;
		}
		else if (!started)
			StartCoroutine(CorNormPosition());
		// The viewport y and height ease toward the main camera slowly, at deltaTime/1.35 per
		// frame.
		if (forCartridge.rect.y!=mainCam.rect.y)
			forCartridge.rect = new Rect(forCartridge.rect.xMin, Mathf.Lerp(forCartridge.rect.y,mainCam.rect.y, Time.deltaTime / 1.35f), forCartridge.rect.width,Mathf.Lerp(forCartridge.rect.height, mainCam.rect.height, Time.deltaTime / 1.35f));
	}

	bool started = false;

	/// <summary>
	/// Recursive: each pass waits one frame and moves the camera down 15 until it is at or below
	/// the main camera. Then the cameras swap, and Update stops running once this object is
	/// inactive.
	/// </summary>
	IEnumerator CorNormPosition()
	{
		if (!started)										// если корутина еще не начиналась
		{
			started = true;									// ставим переключатель на использованный
			// The delay applies only on the first call; the recursive calls skip it.
			yield return new WaitForSeconds(0.5f);			// подождали
		}
		yield return null;									// ждем следующего кадра
		if (forCartridge.transform.position.y > mainCam.transform.position.y)		// если камера еще не заэкранена
		{
			forCartridge.transform.position = new Vector3(forCartridge.transform.position.x, forCartridge.transform.position.y - 15, -100);			// уменьшаем координату Y на 15
			StartCoroutine(CorNormPosition());
		}
		else																		// если камера заэкранилась
		{
			mainCam.gameObject.SetActive(true);										// основная камера включается
			forCartridge.gameObject.SetActive(false);								// камера картриджа выключается
		}
	}
}
