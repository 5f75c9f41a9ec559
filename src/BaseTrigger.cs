using UnityEngine;

public class BaseTrigger : MonoBehaviour {
	public static AudioSource Explosion;

	void Start() {
		Explosion = GameObject.FindGameObjectWithTag("Explosion").GetComponent<AudioSource>(); // Взрыв базы
	}

	/// <summary>
	/// Условия при столкновении с базой
	/// </summary>
	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.tag == "Bullet") {
			// ВИБРО
			if (PlayerPrefs.GetString("Vibro") == "01")
				Handheld.Vibrate();

			Explosion.Play(); // Взрыв
			gameObject.GetComponent<Animator>().SetBool("IsDestroyed", true); // Анимация разрушения
			// Lives are set to -1, not decremented, so any bullet hit on the base ends the game.
			GameLevelProgress.playerLifes = -1; // Снимаем жизнь у игрока
			PlayerTrigger.gameProgress.startGameOver(); // Проигравшая заставка
			PlayerTrigger.gameProgress.disableMenuPause(); // Отключаем меню паузы
		}
	}
}
