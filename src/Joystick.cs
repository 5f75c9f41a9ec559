/*
 * Turns pointer presses and drags on a background image into a clamped direction vector and moves
 * a knob image to match. Horizontal and Vertical fall back to the Input axes when the matching
 * component of that vector is zero. A second set of methods lights one of four direction
 * highlights, choosing between a normal set and a big set by the Buttons preference.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Joystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
	public Image joystickIMg;
	public Image bgImg;
	public GameObject joyHa;
	/// <summary>
	/// Holds the direction with y kept at 0. The z component carries the vertical input, and the
	/// vector's length never exceeds 1.
	/// </summary>
	private Vector3 inputVector;
	Touch touch;
	public GameObject LeftClickJoystick;
	public GameObject RightClickJoystick;
	public GameObject UpClickJoystick;
	public GameObject DownClickJoystick;
	public GameObject BigLeftClickJoystick;
	public GameObject BigRightClickJoystick;
	public GameObject BigUpClickJoystick;
	public GameObject BigDownClickJoystick;

	public virtual void OnDrag(PointerEventData ped)
	{
		Vector2 pos;
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImg.rectTransform, ped.position, ped.pressEventCamera, out pos))
		{
			// The local point is divided by the background size and doubled, then clamped to
			// length 1. With a 300-wide background, a point at local x 150 gives an input of 1,
			// and the knob moves to 1 × 300 / 3 = 100.
			pos.x = (pos.x / bgImg.rectTransform.sizeDelta.x);
			pos.y = (pos.y / bgImg.rectTransform.sizeDelta.y);

			inputVector = new Vector3(pos.x * 2, 0, pos.y * 2);
			inputVector = (inputVector.magnitude > 1.0f) ? inputVector.normalized : inputVector;

			joystickIMg.rectTransform.anchoredPosition =
				new Vector3(inputVector.x * (bgImg.rectTransform.sizeDelta.x) / 3, inputVector.z * (bgImg.rectTransform.sizeDelta.y) / 3);

		}
	}

	/// <summary>
	/// Repeats the drag mapping so the knob jumps to the press point without waiting for a drag.
	/// </summary>
	public virtual void OnPointerDown(PointerEventData ped)
	{
		Vector2 pos;
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImg.rectTransform, ped.position, ped.pressEventCamera, out pos))
		{
			pos.x = (pos.x / bgImg.rectTransform.sizeDelta.x);
			pos.y = (pos.y / bgImg.rectTransform.sizeDelta.y);

			inputVector = new Vector3(pos.x * 2, 0, pos.y * 2);
			inputVector = (inputVector.magnitude > 1.0f) ? inputVector.normalized : inputVector;

			joystickIMg.rectTransform.anchoredPosition =
				new Vector3(inputVector.x * (bgImg.rectTransform.sizeDelta.x) / 3, inputVector.z * (bgImg.rectTransform.sizeDelta.y) / 3);

		}
	}

	/// <summary>
	/// Releasing recentres the knob and zeroes the vector, so Horizontal and Vertical return the
	/// Input axes again.
	/// </summary>
	public virtual void OnPointerUp(PointerEventData ped)
	{
		inputVector = Vector3.zero;
		joystickIMg.rectTransform.anchoredPosition = Vector3.zero;
	}
	/// <summary>
	/// Performs the same reset as releasing, but can be called directly.
	/// </summary>
	public void Zero()
	{
		inputVector = Vector3.zero;
		joystickIMg.rectTransform.anchoredPosition = Vector3.zero;
	}
	public float Horizontal()
	{
		// The fallback triggers only on an exact zero, so any nonzero touch value replaces the
		// keyboard or gamepad axis.
		if (inputVector.x != 0)
			return inputVector.x;
		else
			return Input.GetAxis("Horizontal");
	}

	public float Vertical()
	{
		if (inputVector.z != 0)
			return inputVector.z;
		else
			return Input.GetAxis("Vertical");
	}
	public void LeftClick()
	{
		// The string 00 selects the normal set, and any other value, including a missing key,
		// selects the big set. The set that is not chosen is left unchanged.
		if (PlayerPrefs.GetString("Buttons") == "00")
		{
			LeftClickJoystick.SetActive(true);
			RightClickJoystick.SetActive(false);
			DownClickJoystick.SetActive(false);
			UpClickJoystick.SetActive(false);
		}
		else
		{
			BigLeftClickJoystick.SetActive(true);
			BigRightClickJoystick.SetActive(false);
			BigDownClickJoystick.SetActive(false);
			BigUpClickJoystick.SetActive(false);
		}
	}
	public void RightClick()
	{
		if (PlayerPrefs.GetString("Buttons") == "00")
		{
			LeftClickJoystick.SetActive(false);
			RightClickJoystick.SetActive(true);
			DownClickJoystick.SetActive(false);
			UpClickJoystick.SetActive(false);
		}
		else
		{
			BigLeftClickJoystick.SetActive(false);
			BigRightClickJoystick.SetActive(true);
			BigDownClickJoystick.SetActive(false);
			BigUpClickJoystick.SetActive(false);
		}
	}
	public void UpClick()
	{
		if (PlayerPrefs.GetString("Buttons") == "00")
		{
			LeftClickJoystick.SetActive(false);
			RightClickJoystick.SetActive(false);
			DownClickJoystick.SetActive(false);
			UpClickJoystick.SetActive(true);
		}
		else
		{
			BigLeftClickJoystick.SetActive(false);
			BigRightClickJoystick.SetActive(false);
			BigDownClickJoystick.SetActive(false);
			BigUpClickJoystick.SetActive(true);
		}
	}
	public void DownClick()
	{
		if (PlayerPrefs.GetString("Buttons") == "00")
		{
			LeftClickJoystick.SetActive(false);
			RightClickJoystick.SetActive(false);
			DownClickJoystick.SetActive(true);
			UpClickJoystick.SetActive(false);
		}
		else
		{
			BigLeftClickJoystick.SetActive(false);
			BigRightClickJoystick.SetActive(false);
			BigDownClickJoystick.SetActive(true);
			BigUpClickJoystick.SetActive(false);
		}
	}
	/// <summary>
	/// Clears only the set chosen by the current preference.
	/// </summary>
	public void UnClickAll()
	{
		if (PlayerPrefs.GetString("Buttons") == "00")
		{
			LeftClickJoystick.SetActive(false);
			RightClickJoystick.SetActive(false);
			DownClickJoystick.SetActive(false);
			UpClickJoystick.SetActive(false);
		}
		else
		{
			BigLeftClickJoystick.SetActive(false);
			BigRightClickJoystick.SetActive(false);
			BigDownClickJoystick.SetActive(false);
			BigUpClickJoystick.SetActive(false);
		}
	}
}
