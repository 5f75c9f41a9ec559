using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlowDestroyer : MonoBehaviour { // Разрывной снаряд

	public static AudioSource SoundDieAI; // Звук взвыва танка

	public bool permissionSoundAIDie; // Проигрывание звука взрыва

	void Start() {
		SoundDieAI = GameObject.FindGameObjectWithTag("SoundDieAI").GetComponent<AudioSource>();
		StartCoroutine(Destroyer());
	}

	/// <summary>
	/// Plays the enemy death sound when flagged; nothing follows the 1 s wait.
	/// </summary>
	IEnumerator Destroyer() {

		if (permissionSoundAIDie) // Проигрываем звук, когда танк умер
			SoundDieAI.Play();
		yield return new WaitForSeconds(1f);

	}

}
