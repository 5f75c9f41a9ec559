using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BulletTrigger : MonoBehaviour {						// триггер пули
	public GameObject blowforBullet;								// пуля столкнулась с чем либо
	public GameObject wallBlow;										// пуля столкнулась с кирпичной стеной
    public GameObject blowPlayer;									// пуля столкнулась с танком игрока
	private PistoletBonus playerPistolUp;

	void Awake()
	{
		playerPistolUp = FindObjectOfType<PistoletBonus>();			// бонус визуального увеличения размера пули
	}

    /// <summary>
    /// Runs once per contact; every path that reaches the end decrements the player's bullet count,
    /// including early returns skipped only for the player-owned branches below, except a bonus,
    /// which the bullet flies through.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll) {						// при первом контакте
        // An inactive bullet can still receive a trigger callback in the same physics step, so
        // this stops a second hit from spawning another explosion.
        if (!gameObject.activeSelf)									// если объект не активен
            return;

		Vector3 blowBullet = transform.position;	// координаты

        // Bullet-on-bullet deactivates at once without an explosion, but execution continues so
        // the counter at the end is still updated.
        if (coll.tag == "Bullet") {										// если столкновение с пулей, она тоже деактивируется 
            gameObject.SetActive(false);
        }
        // Bullets fired by AI tanks pass through other AI tanks without any effect.
        if (coll.tag == "Enemy" && gameObject.GetComponent<BulletController>().AIOwner)	// если столкновение с другим танком ИИ, кроме того, чья пуля
            return;
        if (coll.tag != "Bullet" && coll.tag != "Bonus") {								// если не столкновение с пулей или бонусом
            if (coll.tag == "Player" && coll.GetComponent<PlayerController>().invul)	// если столкнулись с игроком и у него неуязвимость
				return;

            if (coll.tag == "Player" && coll.GetComponent<PlayerController>().invul && gameObject.GetComponent<BulletController>().playerOwner)  // если игрок выпустил пулю и столкнулся с неуязвимым игроком
                return;

			// A bullet fired by the player never affects the player's own tank.
			if(coll.tag=="Player" && !GetComponent<BulletController>().AIOwner)			// првоерка, если выпустил пулю игрок и столкнулся с игроком
				return;

			if(coll.tag=="wall"&& !coll.GetComponent<WallTrigger>().isInvulnarable)	// если столкновение с кирпичной стеной (неуязвимая стена - белая)
			{
				var explosion = Instantiate(wallBlow,blowBullet,transform.rotation);						// создание взрыва
				// Every explosion goes into the shared list so it can be cleared together with the
				// others.
				AITrigger.blowList.Add(explosion);																// добавляем во взрывы для публики (сброс)
				// Deactivation waits until the end of the frame so the explosion is created and
				// registered before the bullet disappears.
				StartCoroutine(Lock());																	// деактивируем пулю
			}
            else if (coll.tag == "Player" && !coll.GetComponent<PlayerController>().invul) {	// если пуля из стен попала в игрока
                var explosion = Instantiate(blowPlayer, blowBullet, transform.rotation);				// создание взрыва
                AITrigger.blowList.Add(explosion);														// добавление взрыва для общего сброса
                StartCoroutine(Lock());															// деактивация пули
            }
            else if(coll.tag=="Water"&& coll.tag=="Player"&&!coll.GetComponent<PlayerController>().invul)		// паралич для игрока
				gameObject.SetActive(false);

            else if(coll.tag=="Water"&& coll.tag=="Enemy"&&coll.GetComponent<AIMovement>().invul)				// паралич для ИИ
                gameObject.SetActive(false);

            else
            {
                // Water and Wood stop here with no explosion, so the bullet keeps flying over
                // them.
                if(coll.tag=="Water")
                    return;

                if(coll.tag=="Wood")
                    return;

                // While the player carries the boat bonus, a hit removes the boat instead of
                // downgrading the tank: child 6 holds the boat collider, child 7 its sprite.
                if(coll.tag=="Water" || coll.tag=="Player"&&FindObjectOfType<PlayerController>().transform.GetChild(6).GetComponent<KorablikBonus>().korablikOn)	// если вода или игрок с корбалем, то пули уходят в паралич
                {
                    FindObjectOfType<PlayerController>().transform.GetChild(6).GetComponent<KorablikBonus>().korablikOn=false;
                    FindObjectOfType<PlayerController>().transform.GetChild(6).GetComponent<BoxCollider2D>().enabled=false;
                    FindObjectOfType<PlayerController>().transform.GetChild(7).GetComponent<SpriteRenderer>().enabled=false;
                    gameObject.SetActive(false);
                    // At tank level 4 invulnerability is left on, so the level-4 check below
                    // handles the downgrade.
                    if(GameLevelProgress.playerTankLevel<4)
                    {
                        FindObjectOfType<PlayerController>().invul=false;
                    }
                    // Clearing the saved flag means the boat is not restored on the next load.
                    PlayerPrefs.SetInt("Korablik",0);
                }

                // A level-4 tank without a boat drops to level 3. For example, Animator bool
                // "isLevel4" is cleared and "isLevel3" is set.
                if(coll.tag=="Player" && GameLevelProgress.playerTankLevel==4 && !FindObjectOfType<PlayerController>().transform.GetChild(6).GetComponent<KorablikBonus>().korablikOn)		// противоположное Корблю условие
                {
                    string level=string.Concat("isLevel",GameLevelProgress.playerTankLevel);
                    GameObject player = GameObject.FindGameObjectWithTag("Player");

                    player.GetComponent<Animator>().SetBool(level,false);
                    player.GetComponent<Animator>().SetBool("isLevel3",true);
                    GameLevelProgress.playerTankLevel= 3;
                    FindObjectOfType<PlayerController>().invul=false;
                }
                // то же самое, что и с игроком
                if(coll.tag=="Water" || coll.tag == "Enemy" && coll.GetComponent<AIMovement>().transform.GetChild(1).GetComponent<KorablikBonus>().korablikEnemyOn)
                {
                    // AI tanks keep their boat on child 1 and its sprite on child 2, one index
                    // apart from the player's layout.
                    coll.transform.GetChild(1).GetComponent<KorablikBonus>().korablikEnemyOn=false;
                    coll.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled=false;
                    coll.transform.GetChild(2).GetComponent<SpriteRenderer>().enabled=false;
                    gameObject.SetActive(false);
                    coll.GetComponent<AIMovement>().invul=false;
                }

                var explosion = Instantiate(blowforBullet,blowBullet,transform.rotation);	// создание взрыва
                AITrigger.blowList.Add(explosion);											// добавление взрыва в общий список
                StartCoroutine(Lock());													// деактивация пули
            }
		}
		// The counter is floored at zero, so repeated callbacks for the same bullet cannot make it
		// negative.
		if (coll.tag != "Bonus" && GetComponent<BulletController>().playerOwner && BulletController.BulletsFromPlayer > 0)
			BulletController.BulletsFromPlayer--;
    }

    /// <summary>
    /// Covers objects that were already overlapping when the bullet became active, so Enter never
    /// fired for them.
    /// </summary>
    void OnTriggerStay2D(Collider2D coll)											// то же, что и выше, только если объект в триггере уже был
	{
		Vector3 blowBullet = transform.position;

		if(coll.tag=="Bullet")
			gameObject.SetActive(false);


		if(coll.tag=="Enemy")
		{
			if(coll.GetComponent<AIMovement>().invul)
				return;
			if(gameObject.GetComponent<BulletController>().AIOwner)
				return;
		}
		
		if(coll.tag!="Bullet"&&coll.tag!="Bonus")
		{
			// An AI bullet that touches an invulnerable player is stopped here, and the checks below
			// still run: they are the only way such a tank loses its level 4 or its boat.
			if(coll.tag=="Player"&&coll.GetComponent<PlayerController>().invul&&!gameObject.GetComponent<BulletController>().playerOwner)
				gameObject.SetActive(false);
			else
			{
				if(coll.tag=="Player"&&coll.GetComponent<PlayerController>().invul&&gameObject.GetComponent<BulletController>().playerOwner)
					return;

				if(coll.tag=="Player"&&!GetComponent<BulletController>().AIOwner)
					return;
			}

			if(coll.tag=="wall"&& !coll.GetComponent<WallTrigger>().isInvulnarable)
			{
				var explosion = Instantiate(wallBlow,blowBullet,transform.rotation);
				AITrigger.blowList.Add(explosion);
				StartCoroutine(Lock());
			}

			else if(coll.tag=="Water" && coll.transform.childCount == 8 && coll.tag=="Player"&&!coll.GetComponent<PlayerController>().invul)
				gameObject.SetActive(false);

			else if(coll.tag=="Water" && coll.tag=="Enemy" && coll.GetComponent<AIMovement>().invul)
				gameObject.SetActive(false);

			else if(coll.tag=="Player"&&!coll.GetComponent<PlayerController>().invul)
			{
				var explosion = Instantiate(blowPlayer,blowBullet,transform.rotation);
				AITrigger.blowList.Add(explosion);
				// Stay repeats every physics step, so no second deactivation coroutine is started
				// once the bullet is already off.
				if(gameObject.activeSelf)
					StartCoroutine(Lock());
			}

			else
			{
				if(coll.tag=="Water")
					return;

				// With the pistol bonus, player bullets destroy the whole wood block through its
				// parent. Wood ignores all other bullets.
				if(coll.tag=="Wood"&&playerPistolUp.pistoleteOn&&gameObject.GetComponent<BulletController>().playerOwner)
					Destroy(coll.transform.parent.gameObject);
				else
				{
					if(coll.tag=="Wood"&&playerPistolUp.pistoleteOn&&!gameObject.GetComponent<BulletController>().playerOwner)
						return;

					if(coll.tag=="Wood"&&!playerPistolUp.pistoleteOn)
						return;

					if(coll.tag=="Player"&& GameLevelProgress.playerTankLevel==4 && !FindObjectOfType<PlayerController>().transform.GetChild(6).GetComponent<KorablikBonus>().korablikOn)
					{
						string level=string.Concat("isLevel",GameLevelProgress.playerTankLevel);
						GameObject player = GameObject.FindGameObjectWithTag("Player");
						player.GetComponent<Animator>().SetBool(level,false);
						player.GetComponent<Animator>().SetBool("isLevel3",true);
						GameLevelProgress.playerTankLevel= 3;
						FindObjectOfType<PlayerController>().invul=false;
					}

					if(coll.tag=="Water" || coll.tag=="Player"&&FindObjectOfType<PlayerController>().transform.GetChild(6).GetComponent<KorablikBonus>().korablikOn)
					{
						FindObjectOfType<PlayerController>().transform.GetChild(6).GetComponent<KorablikBonus>().korablikOn=false;
						FindObjectOfType<PlayerController>().transform.GetChild(6).GetComponent<BoxCollider2D>().enabled=false;
						FindObjectOfType<PlayerController>().transform.GetChild(7).GetComponent<SpriteRenderer>().enabled=false;
						gameObject.SetActive(false);
						if(GameLevelProgress.playerTankLevel<4)
						{
							FindObjectOfType<PlayerController>().invul=false;
						}
						PlayerPrefs.SetInt("Korablik",0);
					}

					if(coll.tag=="Water" || coll.tag == "Enemy" && coll.GetComponent<AIMovement>().transform.GetChild(1).GetComponent<KorablikBonus>().korablikEnemyOn)
					{
						coll.transform.GetChild(1).GetComponent<KorablikBonus>().korablikEnemyOn=false;
						coll.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled=false;
						coll.transform.GetChild(2).GetComponent<SpriteRenderer>().enabled=false;
						gameObject.SetActive(false);
						coll.GetComponent<AIMovement>().invul=false;
					}

					var explosion = Instantiate(blowforBullet,blowBullet,transform.rotation);
					AITrigger.blowList.Add(explosion);
					// Here deactivation is immediate rather than deferred, because Stay would
					// otherwise fire again before the end of the frame.
					gameObject.SetActive(false);
				}
			}
		}

		// Stay repeats every physics step while the bullet flies on, so a slot is freed only in the
		// step that stops it.
		if (!gameObject.activeSelf && GetComponent<BulletController>().playerOwner && BulletController.BulletsFromPlayer > 0)
			BulletController.BulletsFromPlayer--;
	}

	/// <summary>
	/// Deferring to the end of the frame lets the other trigger callbacks in the same step still
	/// see the bullet as active.
	/// </summary>
	IEnumerator Lock()										// корутина деактивации
	{		
		yield return new WaitForEndOfFrame();					// ждем конца кадра
		gameObject.SetActive(false);							// деактивация пули
	}

}
