using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonusesSpawn : MonoBehaviour {
														
	public GameObject[] BonusPrefabs; // Список префабов бонусов
	public static GameObject prefabToSpawn; // Префаб на спавн, который нужно воспроизвести

	public static AudioSource SoundSpawnBonus; // Звук появления бонуса

	void Start() {
		SoundSpawnBonus = GameObject.FindGameObjectWithTag("SoundSpawnBonus").GetComponent<AudioSource>();
	}

	// Метод выбора и спавна бонуса, генерируемого на поле
	public void BonusMethod() {
		// Удаляем предыдущий спавнящийся бонус
		foreach (GameObject g in BonusesManager.bonusSpawned) {
			if (g.activeSelf) {
				g.transform.position = new Vector3(5000, 5000, 0);
			}
		}

		StartCoroutine(SpawnBonus());
	}

	IEnumerator SpawnBonus() {
		SoundSpawnBonus.Play();

		int RandomBonus = Random.Range(0, 8); // 8 ВСЕГО БОНУСОВ

		// Avoids repeating the last bonus: 0 becomes 1..7, any other index drops by one, so the
		// result stays within 0..7.
		if (PlayerPrefs.GetString("lastBonus") == RandomBonus.ToString()) {
			if (RandomBonus == 0)
				RandomBonus += Random.Range(1, 8);
			else if (RandomBonus > 0 && RandomBonus <= 7)
				RandomBonus--;
		}
		PlayerPrefs.SetString("lastBonus", RandomBonus.ToString());

		prefabToSpawn = BonusPrefabs[RandomBonus];

		// Picks a random tile in a 25x25 grid; x is offset by 16 pixels.
		int randomX = Random.Range(0, 25);
		int randomY = Random.Range(0, 25);

		Vector3 SpawnPos = new Vector3(randomX * 32 + 16, randomY * 32, 0);
		GameObject Spawn = Instantiate(prefabToSpawn, SpawnPos, Quaternion.identity); // Спавним бонус на основе выбранного префаба

		BonusesManager.bonusSpawned.Add(Spawn); // Добавляем созданный бонус в список

		yield return null;
	}
}
