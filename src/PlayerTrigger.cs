/*
 * Handles the player tank being hit and losing a life. An enemy bullet reaching a vulnerable tank
 * either strips the shield granted by the child-6 bonus or, when that bonus's KBS is off, kills
 * the tank. Death clears saved bonuses, removes the tank's footprint from Map.map, takes a life,
 * resets the tank to level 1 and hides it behind an explosion. It then either respawns the tank at
 * cell (8, 1) with ReleaseManager's spawn sequence or starts game over through the static
 * gameProgress.
 */
using UnityEngine;
public class PlayerTrigger : MonoBehaviour
{
    public GameObject blow;
    public ReleaseManager RELEASETHEKRAKEN;
    public AudioSource playerExplosion;
    public static GameLevelProgress gameProgress;
    Transform playerSprite;
    PistoletBonus playerPistolUp;
    KorablikBonus playerKorablikUp;

    void Start()
    {
        playerPistolUp = this.GetComponent<PistoletBonus>();
        playerKorablikUp = gameObject.transform.GetChild(6).GetComponent<KorablikBonus>();
        playerSprite = this.transform.GetChild(0);
        GameLevelProgress.playerObject = this;
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        // Only bullets with AIOwner set count, and never while invul is true. The KBS check picks
        // the branch; with KBS on but the child-7 sprite already off, the hit does nothing.
        if (coll.tag == "Bullet" && gameObject.GetComponent<PlayerController>().invul == false && coll.GetComponent<BulletController>().AIOwner == true && playerKorablikUp.KBS.enabled == true)
        {
            if (transform.GetChild(7).GetComponent<SpriteRenderer>().enabled == true)                // если есть защита
            {
                gameObject.GetComponent<PlayerController>().invul = false;
                playerKorablikUp.korablikOn = false;
                transform.GetChild(7).GetComponent<SpriteRenderer>().enabled = false;

                WaterClear[] waters = FindObjectsOfType(typeof(WaterClear)) as WaterClear[];
                foreach (WaterClear water in waters)
                {
                    // Each WaterClear block's cell goes back to 7, a value PlayerController's
                    // Update maps to -2, so those cells block the tank again once the shield is
                    // gone.
                    Map.map[water.gameObject.GetComponent<Block>().blockY, water.gameObject.GetComponent<Block>().blockX] = 7;
                }
            }
        }
        else if(coll.tag == "Bullet" && gameObject.GetComponent<PlayerController>().invul == false && coll.GetComponent<BulletController>().AIOwner == true && playerKorablikUp.KBS.enabled == false)                           // если урон
        {
            Death();
        }
    }
    /// <summary>
    /// Die runs first, so the bonus flags are cleared after the tank has already been hidden or
    /// respawned.
    /// </summary>
    public void Death()
    {
        Die();
        playerPistolUp.pistoleteOn = false;
        playerKorablikUp.korablikOn = false;
        playerExplosion.Play();
    }

    public void Die()
    {
        if (PlayerPrefs.GetString("Vibro") == "01")
        {
            Handheld.Vibrate();
        }
        PlayerPrefs.SetInt("Pistolet", 0);
        PlayerPrefs.SetInt("Korablik", 0);
        gameObject.transform.Find("KBS").gameObject.GetComponent<SpriteRenderer>().enabled = false;
        // Deactivating the object below stops its coroutines, so a slide in progress would never
        // clear escalator on its own.
        gameObject.GetComponent<PlayerController>().escalator = false;

        BulletController.BulletsFromPlayer = 0;                 // новая жизнь не добить танком первой жизни - не пропадать пулям до конца жизни 

        // убираем стрельбу
        gameObject.GetComponent<WeaponController>().permissionFire = false;
        gameObject.GetComponent<WeaponController>().permissionFire2 = false; 

        // Frees the footprint cells at the old coordinates before Respawn moves them.
        Map.map[PlayerController.playerY, PlayerController.playerX] = 0;
        Map.map[PlayerController.playerY - 1, PlayerController.playerX] = 0;
        Map.map[PlayerController.playerY, PlayerController.playerX + 1] = 0;
        Map.map[PlayerController.playerY - 1, PlayerController.playerX + 1] = 0;

        PlayerController.permissionActions = false;

        GameLevelProgress.playerLifes -= 1;

        // Turns off the current level's animator flag and turns on isLevel1; for example, isLevel3
        // goes off and isLevel1 on.
        string levelAnimation = "isLevel" + GameLevelProgress.playerTankLevel;
        gameObject.GetComponent<Animator>().SetBool(levelAnimation, false); 
        GameLevelProgress.playerTankLevel = 1;      // раунжируем до начала если смерть и выкл анимацию
        string levelAnimation2 = "isLevel" + GameLevelProgress.playerTankLevel;
        gameObject.GetComponent<Animator>().SetBool(levelAnimation2, true);

        // This also disables PlayerController, which unsubscribes it from fire input until the
        // object is reactivated.
        gameObject.SetActive(false);                            // скрываем анимацию игрока, щит или корабль

        // The explosion is placed 32 units right of the position, at the seam between the tank's
        // two columns.
        Vector3 blowPositionCoordAnim = new Vector3(transform.position.x + 32, transform.position.y, transform.position.z);
        Instantiate(blow, blowPositionCoordAnim, transform.rotation);        

        if (GameLevelProgress.playerLifes > 0)                    // если еще есть жизни
        {
            Respawn();
        }
        else
        {
            gameProgress.disableMenuPause();
            gameProgress.startGameOver();
        }
    }

    /// <summary>
    /// Cell (8, 1) is position (256, 32). The static coordinates are set to match, so the footprint
    /// stamped at the end covers rows 0–1 and columns 8–9.
    /// </summary>
    public void Respawn()                                           // возрождение танка
    {
        Vector3 playerPositionCoordSpawn = new Vector3(8 * 32, 1 * 32, 0);
        this.gameObject.transform.position = playerPositionCoordSpawn;

        PlayerController.permissionActions = true;
        PlayerController.playerY = 1;
        PlayerController.playerX = 8;
        playerSprite.transform.rotation = Quaternion.Euler(0, 0, 0);

        gameObject.SetActive(true);
        // The spawn coroutine runs on the ReleaseManager's object, which locks steering and grants
        // invulnerability until its timers finish.
        RELEASETHEKRAKEN.StartCoroutine(RELEASETHEKRAKEN.SpawnTank());

        Map.map[PlayerController.playerY, PlayerController.playerX] = 4;
        Map.map[PlayerController.playerY - 1, PlayerController.playerX] = 4;
        Map.map[PlayerController.playerY, PlayerController.playerX + 1] = 4;
        Map.map[PlayerController.playerY - 1, PlayerController.playerX + 1] = 4;
    }
}
