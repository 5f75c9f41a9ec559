/*
 * Keeps an enemy tank's 2x2 footprint up to date in the shared Map.map grid, takes hits from
 * non-AI bullets and runs the tank's death sequence. Each physics step FixedUpdate zeroes the four
 * cells it last wrote, moves the grid coordinates at most one cell per axis toward the transform,
 * and writes them again. Once dead is set, it stops writing and clears marks instead. Health
 * reaching zero, or the player picking up the destroy-AI bonus, starts Die. Die updates the
 * GameLevelProgress counters, spawns a score popup and an explosion, and deactivates the tank
 * after 5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AITrigger : MonoBehaviour {
	/// <summary>
	/// Shared by every AI tank; Die appends each explosion it spawns, and nothing here removes
	/// them.
	/// </summary>
	public static List<GameObject> blowList = new List<GameObject>();

	/// <summary>
	/// Grid indices are world position divided by 32; the footprint is (thisY,thisX),
	/// (thisY,thisX+1), (thisY-1,thisX+1) and (thisY-1,thisX).
	/// </summary>
	public int thisX = 0, thisY = 0;

	public GameObject blow;

	public GameObject Score;

	public int tankLevel;

	public int health;

	public bool bonus = false;

	private Transform AISprite;

	private bool dead = false;

	/// <summary>
	/// DieAI sets this false so a bonus kill awards no score; Die sets it back to true after the
	/// scoring step.
	/// </summary>
	private bool giveScore = true;

	private Coroutine randMove;

	void Start() {
		if (tankLevel == 2)
			gameObject.GetComponent<AIMovement>().speedAI = 64f;

		AISprite = gameObject.transform.GetChild(0);

		// Example: x = 100 gives 100/32 = 3.125, truncated to 3.
		thisX = (int)(gameObject.transform.position.x / 32);
		thisY = (int)(gameObject.transform.position.y / 32);
	}

	void FixedUpdate() {
		if (Time.timeScale != 0) {
			// The old cells are cleared before the coordinates change, so a moving tank leaves no
			// stale marks behind.
			Map.map[thisY, thisX] = 0;
			Map.map[thisY, thisX + 1] = 0;
			Map.map[thisY - 1, thisX + 1] = 0;
			Map.map[thisY - 1, thisX] = 0;

			if (dead)
				StartCoroutine(ClearAllMapFromAI());

			if (dead == false) {
				// Stepping up uses floor and stepping down uses ceil, so a tank between cells
				// keeps its index. Example: thisX = 3 at x = 130 (4.06) becomes 4; at x = 90
				// (2.81) with thisX = 4, ceil 3 < 4 gives 3.
				if ((int)(gameObject.transform.position.x / 32) > thisX)
					thisX += 1;
				if (Mathf.Ceil(gameObject.transform.position.x / 32) < thisX)
					thisX -= 1;

				if ((int)(gameObject.transform.position.y / 32) > thisY)
					thisY += 1;
				if (Mathf.Ceil(gameObject.transform.position.y / 32) < thisY)
					thisY -= 1;

				// The anchor cell gets 3 and the other three cells get 11.
				Map.map[thisY, thisX] = 3;
				Map.map[thisY, thisX + 1] = 11;
				Map.map[thisY - 1, thisX + 1] = 11;
				Map.map[thisY - 1, thisX] = 11;
			}
		}
	}

	void OnTriggerEnter2D(Collider2D coll) {
		// Touching water starts RandMove unless child 1's korablikOn flag is set; the handle is
		// kept so OnTriggerExit2D can stop it.
		if (transform.GetChild(1).GetComponent<KorablikBonus>().korablikOn == false && coll.tag == "Water")
			randMove = StartCoroutine(RandMove());

		// Only bullets with AIOwner false count, and only while the tank is not invul.
		if (coll.tag == "Bullet" && coll.gameObject.GetComponent<BulletController>().AIOwner == false && gameObject.GetComponent<AIMovement>().invul == false)
			TriggerCode();
	}

	void OnTriggerStay2D(Collider2D coll) {
		// A bullet that stays overlapping calls TriggerCode again on each physics step.
		if (coll.tag == "Bullet" && coll.gameObject.GetComponent<BulletController>().AIOwner == false && gameObject.GetComponent<AIMovement>().invul == false)
			TriggerCode();
	}

	void OnTriggerExit2D(Collider2D coll) {
		if (transform.GetChild(1).GetComponent<KorablikBonus>().korablikOn == false && coll.tag == "Water" && randMove != null)
			StopCoroutine(randMove);
	}

	void TriggerCode() {
		health--;
		gameObject.GetComponent<AIMovement>().ChangeColor(); // Измения цвет при попадании
		// The exact test against 0 starts Die on the hit that brings health from 1 to 0.
		if (health == 0) {
			transform.GetChild(6).GetComponent<Animator>().SetBool("shieldActive", false);
			StartCoroutine(Die());
		}

		// The first hit on a bonus-carrying tank spawns a bonus at any health, and clearing the
		// flag makes this happen once.
		if (bonus == true) {
			gameObject.GetComponent<BonusesSpawn>().BonusMethod();
			bonus = false;

			gameObject.GetComponent<Animator>().SetBool("BonusSpawn", false);
		}
	}

	IEnumerator RandMove() {
		yield return new WaitForSeconds(0.1f);
		gameObject.GetComponent<AIMovement>().RandWaterMove();
		yield return new WaitForSeconds(0.1f);
		StopCoroutine(RandMove());

	}

	IEnumerator Die() {
		transform.GetChild(6).GetComponent<Animator>().SetBool("shieldActive", false);

		AIMovement.SMove.Pause();
		// Setting dead stops FixedUpdate from writing the footprint back.
		dead = true;

		StartCoroutine(AISpriteDisable());

		gameObject.GetComponent<BoxCollider2D>().enabled = false; // Отключаем коллайдер
		gameObject.transform.GetChild(2).GetComponent<SpriteRenderer>().enabled = false; // Отключаем спрайт
		gameObject.GetComponent<AIMovement>().permissionFire = false; // Отключаем стрельбу

		StartCoroutine(ClearFromArray());

		// Если разрешено дать очки
		if (giveScore) {
			// Example: a level 3 tank adds 300 and increments ThirdAIDead.
			GameLevelProgress.score += tankLevel * 100;
			if (tankLevel == 1)
				GameLevelProgress.FirstAIDead += 1;
			if (tankLevel == 2)
				GameLevelProgress.SecondAIDead += 1;
			if (tankLevel == 3)
				GameLevelProgress.ThirdAIDead += 1;
			if (tankLevel == 4)
				GameLevelProgress.FourthAIDead += 1;
		}

		AIMovement.moving = false;

		// These counters drop even when giveScore is false.
		GameLevelProgress.AIAlive -= 1;
		GameLevelProgress.aiCount -= 1;

		GameObject scorePopup = Instantiate(Score, gameObject.transform.position, Quaternion.identity);
		// The popup shows tankLevel*100 even when no score was added.
		scorePopup.GetComponent<Canvas>().GetComponentInChildren<Text>().text = (tankLevel * 100).ToString();

		// The explosion is placed 32 units right, the same offset as the footprint's thisX+1
		// column.
		Vector3 pos = new Vector3(transform.position.x + 32f, transform.position.y, transform.position.z);

		GameObject blowObj = Instantiate(blow, pos, transform.rotation);

		blowObj.GetComponent<BlowDestroyer>().permissionSoundAIDie = true;
		blowList.Add(blowObj);

		giveScore = true;

		StartCoroutine(ClearAllMapFromAI());

		yield return new WaitForSeconds(5f);

		// Deactivating runs OnDisable, which unsubscribes DieAI.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Retries every 0.05 s while child 0 is still active.
	/// </summary>
	IEnumerator AISpriteDisable() {
		if (AISprite.gameObject.activeSelf)
			AISprite.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.05f);

		// если еще активен
		if (AISprite.gameObject.activeSelf) {
			StartCoroutine(AISpriteDisable());
		}
	}

	void OnEnable() {
		BonusesTrigger.OnBonusPickedUp += DieAI;
	}

	void OnDisable() {
		BonusesTrigger.OnBonusPickedUp -= DieAI;
	}

	void DieAI(BonusesTrigger.Types type) {
		// Reacts only when the player took the bonus; when an enemy takes it, BonusesTrigger kills
		// the player instead.
		if (type == BonusesTrigger.Types.Bonus_DestroyAI && BonusesTrigger.lastPicked.playerPicked) {
			// The dead check keeps a tank already dying from running Die a second time.
			if (gameObject.GetComponent<AIMovement>().invul == false && dead == false) {
				giveScore = false;
				StartCoroutine(Die());
			}
		}
	}

	/// <summary>
	/// After 0.25 s it scans the whole map and zeroes every 3 or 11, including cells written by
	/// other tanks.
	/// </summary>
	IEnumerator ClearAllMapFromAI() {
		yield return new WaitForSeconds(0.25f);

		for (int i = 0; i < Map.mapHeight; i++) {
			for (int j = 0; j < Map.mapWidth; j++) {
				if (Map.map[i, j] == 3 || Map.map[i, j] == 11)
					Map.map[i, j] = 0;
			}
		}
	}

	IEnumerator ClearFromArray() {
		Map.map[thisY, thisX] = 0;
		Map.map[thisY, thisX + 1] = 0;
		Map.map[thisY - 1, thisX + 1] = 0;
		Map.map[thisY - 1, thisX] = 0;

		yield return null;
	}
}
