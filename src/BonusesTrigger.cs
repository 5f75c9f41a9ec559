/*
 * A bonus on the field that applies its effect to whoever touches it, the Player or an Enemy. It
 * then moves itself far off-screen. SendEvent first records this instance in lastPicked and then
 * raises OnBonusPickedUp, so listeners can read playerPicked from it. TimeStop and Kaska are not
 * broadcast; their own coroutines here handle them. The object is moved away and not deactivated,
 * because deactivating it would stop those coroutines.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class BonusesTrigger : MonoBehaviour
{
    public GameObject unWall;

    public GameObject Score;

    public AudioSource SoundBonusPickUP;

    public enum Types
    {
        Base_Defense, Bonus_DestroyAI, Bonus_Kaska, Bonus_Life, Bonus_TimeStop, Bonus_UpTank, Bonus_Pistol, Bonus_Korablik
    }

    /// <summary>
    /// A single static event shared by all bonuses; components subscribe in OnEnable and
    /// unsubscribe in OnDisable.
    /// </summary>
    public static BonusDelegate OnBonusPickedUp;
    public delegate void BonusDelegate(Types type);

    public bool playerPicked = false;

    /// <summary>
    /// The bonus being picked up, set before OnBonusPickedUp is raised, so listeners read who took
    /// this one and not another bonus left in the scene.
    /// </summary>
    public static BonusesTrigger lastPicked;

    public Types type;

    /// <summary>
    /// Holds the player object, or for Pistol and Kaska the enemy tank; WaitShieldStop acts on it.
    /// </summary>
    public GameObject player;
	void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.tag == "Player")
		{
			playerPicked = true;
			player = coll.gameObject;
			// Player Korablik sets the PlayerPrefs flag, turns on child 6's KorablikBonus and
			// collider, and shows child 7's sprite.
			if (type == Types.Bonus_Korablik)
			{
				PlayerPrefs.SetInt("Korablik", 1);
				coll.transform.GetChild(6).GetComponent<KorablikBonus>().korablikOn = true;
				coll.transform.GetChild(7).GetComponent<SpriteRenderer>().enabled = true;
				coll.transform.GetChild(6).GetComponent<BoxCollider2D>().enabled = true;
			}
			// The score is added before SendEvent, and the popup text is a fixed "500".
			GameLevelProgress.score += 500;
			SendEvent();
			GameObject scorePopup = Instantiate(Score, gameObject.transform.position, Quaternion.identity);
			scorePopup.GetComponent<Canvas>().GetComponentInChildren<Text>().transform.position = new Vector3(scorePopup.transform.position.x, scorePopup.transform.position.y, 0);
			scorePopup.GetComponent<Canvas>().GetComponentInChildren<Text>().text = "500";
			Vector3 pos = new Vector3(3500, 3500, 0);
			gameObject.transform.position = pos;
			SoundBonusPickUP.Play();
		}
		if (coll.tag == "Enemy")
		{
			playerPicked = false;
			if (type == Types.Bonus_Korablik)
			{
				coll.GetComponent<AIMovement>().invul = true;
				coll.transform.GetChild(1).GetComponent<KorablikBonus>().korablikEnemyOn = true;
				coll.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
				coll.transform.GetChild(2).GetComponent<SpriteRenderer>().enabled = true;
			}
			if (type == Types.Bonus_DestroyAI)
			{
				// An enemy taking DestroyAI kills the player directly; AITrigger.DieAI ignores it
				// because playerPicked is false.
				Object.FindObjectOfType<PlayerTrigger>().Death();
			}
			if (type == Types.Bonus_Pistol)
			{
				player = coll.gameObject;
				// An enemy taking Pistol is tinted and gets health 5 and the PistoletikOn
				// animation.
				player.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(0.05f, 1, 0, 1);
				player.GetComponent<AITrigger>().health = 5;
				player.GetComponent<Animator>().SetBool("PistoletikOn", true);
			}
			// Kaska only records the enemy; WaitShieldStop applies the shield.
			if (type == Types.Bonus_Kaska)
			{
				player = coll.gameObject;
			}
			SendEvent();
			Vector3 pos = new Vector3(3500, 3500, 0);
			gameObject.transform.position = pos;
			SoundBonusPickUP.Play();
		}
	}

	void SendEvent()
	{
		lastPicked = this;
		// TimeStop and Kaska are kept out of the broadcast and handled by their own coroutines.
		if (OnBonusPickedUp != null && type != Types.Bonus_TimeStop && type != Types.Bonus_Kaska)
		{
			OnBonusPickedUp(type);
		}
		if (type == Types.Bonus_TimeStop)
		{
			StartCoroutine(WaitTimeStop());
		}
		if (type == Types.Bonus_Kaska)
		{
			StartCoroutine(WaitShieldStop());
		}
	}

	IEnumerator WaitShieldStop()
	{
		if (playerPicked)
		{
			player.transform.GetChild(1).GetComponent<ShieldActivate>().Shield(Types.Bonus_Kaska);
		}
		// An enemy gets the shield animation and AIMovement's InvulEnemy coroutine.
		if (!playerPicked)
		{
			player.transform.GetChild(6).GetComponent<Animator>().SetBool("shieldActive", true);
			StartCoroutine(player.GetComponent<AIMovement>().InvulEnemy());
		}
		yield return new WaitForSeconds(1f);
	}

	IEnumerator WaitTimeStop()
	{
		if (playerPicked)
		{
			// When a time stop is already running, every other TimeStop bonus in bonusSpawned is
			// stopped and deactivated. Only this bonus's 10-second timer then restores the flags.
			if (GameLevelProgress.timeStop && !GameLevelProgress.RandomPermission)
			{
				foreach (GameObject bonus in BonusesManager.bonusSpawned)
				{
					if (bonus.GetComponent<BonusesTrigger>().type == Types.Bonus_TimeStop && bonus != gameObject)
					{
						bonus.GetComponent<BonusesTrigger>().StopAllCoroutines();
						bonus.gameObject.SetActive(false);
					}
				}
			}
			// For 10 s timeStop is true and RandomPermission is false; both are restored
			// afterward, then the bonus deactivates itself.
			GameLevelProgress.timeStop = true;
			GameLevelProgress.RandomPermission = false;
			Debug.Log("1st");
			yield return new WaitForSeconds(10f);
			Debug.Log("2st");
			GameLevelProgress.timeStop = false;
			GameLevelProgress.RandomPermission = true;
			gameObject.SetActive(false);
		}
		if (!playerPicked)
		{
			// An enemy TimeStop freezes the player for 5.6 s. The sprite is forced visible at the
			// end, because BlinkPlayer may leave it in either state.
			Object.FindObjectOfType<PlayerController>().freezePlayer = true;
			StartCoroutine(BlinkPlayer());
			yield return new WaitForSeconds(5.6f);
			Object.FindObjectOfType<PlayerController>().gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
			Object.FindObjectOfType<PlayerController>().freezePlayer = false;
			gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Hides the sprite at 0.5 s and shows it again at 1.0 s, repeating five times, so it is
	/// visible from 5.0 s on.
	/// </summary>
	IEnumerator BlinkPlayer()
	{
		yield return new WaitForSeconds(0.5f);
		Object.FindObjectOfType<PlayerController>().gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
		yield return new WaitForSeconds(0.5f);
		Object.FindObjectOfType<PlayerController>().gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
		yield return new WaitForSeconds(0.5f);
		Object.FindObjectOfType<PlayerController>().gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
		yield return new WaitForSeconds(0.5f);
		Object.FindObjectOfType<PlayerController>().gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
		yield return new WaitForSeconds(0.5f);
		Object.FindObjectOfType<PlayerController>().gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
		yield return new WaitForSeconds(0.5f);
		Object.FindObjectOfType<PlayerController>().gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
		yield return new WaitForSeconds(0.5f);
		Object.FindObjectOfType<PlayerController>().gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
		yield return new WaitForSeconds(0.5f);
		Object.FindObjectOfType<PlayerController>().gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
		yield return new WaitForSeconds(0.5f);
		Object.FindObjectOfType<PlayerController>().gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
		yield return new WaitForSeconds(0.5f);
		Object.FindObjectOfType<PlayerController>().gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
		yield return new WaitForSeconds(0.5f);
	}
}
