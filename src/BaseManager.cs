using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles the base fortification bonus: the player gets temporary hard walls, an enemy pickup
/// strips the base walls for a while.
/// </summary>
public class BaseManager : MonoBehaviour {
	// ---- Ссыка на компонент Wall базы -------------------------------- xD
	public static List<Wall> baseWalls = new List<Wall>();

	void OnEnable() {
		BonusesTrigger.OnBonusPickedUp += ToogleState;
	}

	void OnDisable() {
		BonusesTrigger.OnBonusPickedUp -= ToogleState;
	}

	// Метод переключения режима неуязвимости базы
	void ToogleState(BonusesTrigger.Types type) {
		// A new pickup stops the fortification or stripping still running from an earlier one.
		if (type == BonusesTrigger.Types.Base_Defense && BonusesTrigger.lastPicked.playerPicked) {
			StopAllCoroutines();
			StartCoroutine(Fortify());
		}
		else if (type == BonusesTrigger.Types.Base_Defense && !BonusesTrigger.lastPicked.playerPicked) {
			StopAllCoroutines();
			StartCoroutine(DeFortify());
		}
	}

	/// <summary>
	/// Restores the base walls, makes them invulnerable for 17 s, then blinks the state in 0.5 s
	/// steps and ends vulnerable.
	/// </summary>
	IEnumerator Fortify() {
		foreach (Wall wall in baseWalls) {
			wall.gameObject.SetActive(true);
			wall.gameObject.GetComponent<WallCleanse>().wallsAlive = 4;
			wall.gameObject.GetComponent<WallCleanse>().SetPositionOnMatrix(); // выставляем в матрицу

			foreach (Transform child in wall.transform) // проходимся по дочерним объектам базы
				child.gameObject.SetActive(true);
		}

		ToggleBaseFortifications(true); // включаем неуязвимость базы

		yield return new WaitForSeconds(17f);

		ToggleBaseFortifications(false);
		yield return new WaitForSeconds(0.5f);
		ToggleBaseFortifications(true);
		yield return new WaitForSeconds(0.5f);
		ToggleBaseFortifications(false);
		yield return new WaitForSeconds(0.5f);
		ToggleBaseFortifications(true);
		yield return new WaitForSeconds(0.5f);
		ToggleBaseFortifications(false);
		yield return new WaitForSeconds(0.5f);
		ToggleBaseFortifications(true);
		yield return new WaitForSeconds(0.5f);
		ToggleBaseFortifications(false);
	}

	/// <summary>
	/// Removes the base walls for 5 s, then flickers them back in 0.5 s steps and ends with the
	/// walls restored.
	/// </summary>
	IEnumerator DeFortify() {
		foreach (Wall wall in baseWalls) {
			wall.gameObject.SetActive(true);
			wall.gameObject.GetComponent<WallCleanse>().wallsAlive = 4;
			wall.gameObject.GetComponent<WallCleanse>().Cleanse();

			foreach (Transform child in wall.transform) // проходимся по дочерним объектам базы
				child.gameObject.SetActive(false);
		}

		ToggleBaseFortifications(false); // отключаем неуязвимость базы
		yield return new WaitForSeconds(5f);

		foreach (Wall wall in baseWalls) {
			wall.gameObject.SetActive(true);
			wall.gameObject.GetComponent<WallCleanse>().wallsAlive = 4;
			wall.gameObject.GetComponent<WallCleanse>().SetPositionOnMatrix(); // выставляем в матрицу

			foreach (Transform child in wall.transform) // проходимся по дочерним объектам базы
				child.gameObject.SetActive(true);
		}

		yield return new WaitForSeconds(0.5f);

		foreach (Wall wall in baseWalls) {
			wall.gameObject.SetActive(true);
			wall.gameObject.GetComponent<WallCleanse>().wallsAlive = 4;
			wall.gameObject.GetComponent<WallCleanse>().Cleanse();

			foreach (Transform child in wall.transform) // проходимся по дочерним объектам базы
				child.gameObject.SetActive(false);
		}

		yield return new WaitForSeconds(0.5f);

		foreach (Wall wall in baseWalls) {
			wall.gameObject.SetActive(true);
			wall.gameObject.GetComponent<WallCleanse>().wallsAlive = 4;
			wall.gameObject.GetComponent<WallCleanse>().SetPositionOnMatrix(); // выставляем в матрицу

			foreach (Transform child in wall.transform) // проходимся по дочерним объектам базы
				child.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Applies one invulnerability state to every registered base wall.
	/// </summary>
	void ToggleBaseFortifications(bool isInvulnarable) {
		foreach (Wall wall in baseWalls) {
			wall.SetState(isInvulnarable);
		}
	}
}
