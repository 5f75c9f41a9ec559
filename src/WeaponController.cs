/*
 * Fires the player's shots from two pooled bullets rather than spawning new ones. Setup runs
 * lazily, on the first FixedUpdate or Fire: it loads the bullet prefab if none is set, creates
 * both bullets and registers them in AIMovement.bullets. Fire chooses between one-bullet and
 * two-bullet modes by tank level and the Pistolet preference, using the permission flags as short
 * cooldowns. FixedUpdate keeps bullet speed tied to tank level, and
 * BulletController.BulletsFromPlayer is the shared count that the two-bullet mode checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    public GameObject bulletPrefab;
    /// <summary>
    /// Both bullets are created once and reused: firing moves one to the gun and activates it.
    /// </summary>
    private GameObject bulletInUse;
    private GameObject bulletInUse2;
    public Transform gun;
    public static AudioSource BulletFired;
    private PistoletBonus playerPistolUp;

    private bool firstShootDone = false;
    public bool permissionFire = true;
    public bool permissionFire2 = true;

    /// <summary>
    /// resetFire must start before Initialize. It runs to its first yield at once, destroying older
    /// bullets and clearing AIMovement.bullets, so starting it later would wipe the new bullets
    /// from that list.
    /// </summary>
    private void StartOnShoot()
    {
        if (bulletPrefab == null) {
            bulletPrefab = Resources.Load("Bullet", typeof(GameObject)) as GameObject;
        } 
        StartCoroutine(resetFire());
        // Found by object name, so the scene must hold an object named "Sound - BulletFired".
        BulletFired = GameObject.Find("Sound - BulletFired").GetComponent<AudioSource>();
        playerPistolUp = GetComponent<PistoletBonus>();
        Initialize();
    }

    public void Initialize()
    {
        bulletInUse = Instantiate(bulletPrefab);
        bulletInUse.SetActive(false);
        bulletInUse2 = Instantiate(bulletPrefab);
        bulletInUse2.SetActive(false);
        AIMovement.bullets.Add(bulletInUse);
        AIMovement.bullets.Add(bulletInUse2);
    }

    /// <summary>
    /// After setup, every physics step sets both bullets' speed: 60 at tank level 1 and 80 above
    /// it; a level below 1 leaves it unchanged.
    /// </summary>
    private void FixedUpdate()
    {
        if (firstShootDone) {
            
            if(GameLevelProgress.playerTankLevel > 1) {
                bulletInUse.GetComponent<BulletController>().bulletSpeed = 80;
                bulletInUse2.GetComponent<BulletController>().bulletSpeed = 80;
            }
            else if(GameLevelProgress.playerTankLevel == 1)
            {
                bulletInUse.GetComponent<BulletController>().bulletSpeed = 60;
                bulletInUse2.GetComponent<BulletController>().bulletSpeed = 60;
            }
                
            return;
        }
        StartOnShoot();
        firstShootDone = true;
    }

    public void Fire()
    {
        if (GameLevelProgress.playerLifes <= 0)
        {
            return;
        }
        // Firing before the first FixedUpdate still sets up the bullets.
        if (!firstShootDone)
        {
            StartOnShoot();
            firstShootDone = true;
        }
        // Below level 3 and without the pistol only the first bullet is used. A shot needs it
        // inactive and the 0.25 s cooldown over.
        if (GameLevelProgress.playerTankLevel < 3 && PlayerPrefs.GetInt("Pistolet") != 1)
        {
            if(bulletInUse.activeSelf)
            {
                return;
            }
            if (permissionFire == true)
            {
                
                if (GameLevelProgress.sounds) {
                    BulletFired.Play();
                }

                BulletController.BulletsFromPlayer++;
                RotateBullet(bulletInUse);
                StartCoroutine(WaitTillPermission());
            }
        }
        else if (GameLevelProgress.playerTankLevel > 2 || PlayerPrefs.GetInt("Pistolet") == 1)
        {
            // From level 3, or with the pistol, two bullets may fly together. The second follows
            // 0.15 s after the first when the first is already out.
            if (BulletController.BulletsFromPlayer < 2)
            {
                if (bulletInUse.activeSelf == true && bulletInUse2.activeSelf == false)
                {
                    if (permissionFire2 == true)
                    {
                        StartCoroutine(waitTillFireSecondBullet());
                        // Counted now, although the second bullet only appears 0.15 s later.
                        BulletController.BulletsFromPlayer++;
                    }
                }

                else if (bulletInUse.activeSelf == false && bulletInUse2.activeSelf == false)
                {
                    if (permissionFire == true)
                    {
                        RotateBullet(bulletInUse);
                        BulletController.BulletsFromPlayer++;

                        if (GameLevelProgress.sounds) {
                            BulletFired.Play();
                        }
                    }
                }

                else if (bulletInUse.activeSelf == true && bulletInUse2.activeSelf == true)
                {
                    return;
                }
            }
        }
        // Reached by every shot attempt not stopped by a return. It marks both bullets as
        // player-owned, which WallTrigger checks before letting a level-4 shot clear steel.
        bulletInUse.GetComponent<BulletController>().playerOwner = true;
        bulletInUse2.GetComponent<BulletController>().playerOwner = true;
    }

    IEnumerator resetFire() {
        if (bulletInUse != null) {
            Destroy(bulletInUse);
        }
        if (bulletInUse2 != null) {
            Destroy(bulletInUse2);
        }
        AIMovement.bullets.Clear();
        BulletController.BulletsFromPlayer = 0;
        // After 0.2 s, if either cooldown flag is still down, both bullets are hidden, the count
        // is zeroed and both flags are raised.
        yield return new WaitForSeconds(0.2f);
        if (permissionFire == false || permissionFire2 == false)
        {
            BulletController.BulletsFromPlayer = 0;
            bulletInUse.SetActive(false);
            bulletInUse2.SetActive(false);
            permissionFire = true;
            permissionFire2 = true;
        }
    }

    /// <summary>
    /// Fires the second bullet 0.15 s later in real time, without the sound that
    /// waitTillFireSecondBullet plays.
    /// </summary>
    IEnumerator Fire2()
    {
        yield return new WaitForSecondsRealtime(0.15f);
        RotateBullet(bulletInUse2);
    }

    IEnumerator WaitTillPermission()
    {
        permissionFire = false;
        // A real-time wait, so the 0.25 s cooldown still runs when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(0.25f);
        permissionFire = true;
    }

    /// <summary>
    /// Same 0.25 s cooldown as WaitTillPermission.
    /// </summary>
    IEnumerator WaitTillPermissionOnLvlStart()
    {
        permissionFire = false;
        yield return new WaitForSecondsRealtime(0.25f);
        permissionFire = true;
    }

    IEnumerator waitTillFireSecondBullet()
    {
        yield return new WaitForSecondsRealtime(0.15f);
        if (GameLevelProgress.sounds) {
            BulletFired.Play();
        }
            RotateBullet(bulletInUse2);
        
        permissionFire2 = true;
    }

    /// <summary>
    /// Places the bullet at the gun and copies the gun's rotation when it is 0, 90, 180 or 270
    /// degrees about z (Unity's quaternion == allows a tiny tolerance). Any other angle keeps the
    /// bullet's earlier rotation. Activating last makes the bullet appear already in place.
    /// </summary>
    void RotateBullet(GameObject bulletInUse) {
        bulletInUse.transform.position = gun.position;
        if (gun.rotation == Quaternion.Euler(0, 0, 90))
        {
            bulletInUse.transform.rotation = Quaternion.Euler(0, 0, 90);
        }
        if (gun.rotation == Quaternion.Euler(0, 0, 0))
        {
            bulletInUse.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        if (gun.rotation == Quaternion.Euler(0, 0, 180))
        {
            bulletInUse.transform.rotation = Quaternion.Euler(0, 0, 180);
        }
        if (gun.rotation == Quaternion.Euler(0, 0, 270))
        {
            bulletInUse.transform.rotation = Quaternion.Euler(0, 0, 270);
        }
        bulletInUse.SetActive(true);
    }

}
