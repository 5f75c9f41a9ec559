/*
 * Applies the player-side effects of the life and tank-upgrade bonuses while enabled. Both
 * handlers subscribe to BonusesTrigger.OnBonusPickedUp and check lastPicked.playerPicked, so enemy
 * pickups have no effect here.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonusesManager : MonoBehaviour {

	public static List<GameObject> bonusSpawned = new List<GameObject>(); // Список объектов бонусов в игре
													
	void OnEnable() {
		BonusesTrigger.OnBonusPickedUp += LifeUP; // Если событие вызвано
		BonusesTrigger.OnBonusPickedUp += UpTank;

	}

	void OnDisable() {
		BonusesTrigger.OnBonusPickedUp -= LifeUP;
		BonusesTrigger.OnBonusPickedUp -= UpTank;
	}

	void LifeUP(BonusesTrigger.Types type) {
		if (type == BonusesTrigger.Types.Bonus_Life && BonusesTrigger.lastPicked.playerPicked)
			GameLevelProgress.playerLifes += 1; // Прибавляем жизнь
	}

	void UpTank(BonusesTrigger.Types type) {
		if (type == BonusesTrigger.Types.Bonus_UpTank && BonusesTrigger.lastPicked.playerPicked) {
			GameObject Player = GameObject.FindGameObjectWithTag("Player");

			// The tank level is capped at 4. Example: at level 3, isLevel3 is cleared, the level
			// becomes 4 and isLevel4 is set; at level 4 only isLevel4 is set again.
			if (GameLevelProgress.playerTankLevel < 4) {
				Player.GetComponent<Animator>().SetBool("isLevel" + GameLevelProgress.playerTankLevel.ToString(), false); // Отключаем анимацию у нового
				GameLevelProgress.playerTankLevel += 1;
			}

			Player.GetComponent<Animator>().SetBool("isLevel" + GameLevelProgress.playerTankLevel.ToString(), true); // Включаем новую анимацию
		}
	}
}
