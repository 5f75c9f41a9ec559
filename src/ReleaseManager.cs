/*
 * Plays the spawn sequence for the tank in Player; Start runs it once and PlayerTrigger runs it
 * again on respawn. For one second the Release animation plays with the sprite child hidden. Then
 * the sprite is shown and, for an object tagged Player, steering and both fire permissions on the
 * parent's WeaponController are restored while the shield animation plays for two more seconds.
 */
using System.Collections;
using UnityEngine;

public class ReleaseManager : MonoBehaviour
{
    public GameObject Player;
    public Transform shield;

    void Start ()
	{
        StartCoroutine(SpawnTank());
    }

    public IEnumerator SpawnTank()
    {
        yield return null;

        gameObject.GetComponent<Animator>().SetBool("Release", true);
        Player.transform.GetChild(0).gameObject.SetActive(false);

        if (Player.tag == "Player")
        {
            PlayerController.permissionActions = false;
            Player.GetComponent<PlayerController>().invul = true;
        }

        StartCoroutine(WaitTillEnd());
    }
    IEnumerator WaitTillEnd()
    {
        yield return new WaitForSeconds(1f);

        gameObject.GetComponent<Animator>().SetBool("Release", false);
        Player.transform.GetChild(0).gameObject.SetActive(true);
        
        if (Player.tag == "Player")
        {                              
            PlayerController.permissionActions = true;
            gameObject.transform.parent.gameObject.GetComponent<WeaponController>().permissionFire = true;
            gameObject.transform.parent.gameObject.GetComponent<WeaponController>().permissionFire2 = true;
            shield.GetComponent<Animator>().SetBool("shieldActive", true);

            StartCoroutine(ShieldAfterRespawn());
        }        
    }
    IEnumerator ShieldAfterRespawn()
    {
        yield return new WaitForSeconds(2f);
        // A missing key also reads as 0. Without a saved Korablik the tank becomes vulnerable;
        // with one, invul stays true from SpawnTank, and level 4 sets it true again.
        if (PlayerPrefs.GetInt("Korablik") == 0 || PlayerPrefs.HasKey("Korablik") == false)
        {
            Player.GetComponent<PlayerController>().invul = false;
        }
        else if (GameLevelProgress.playerTankLevel == 4)
        {
            Player.GetComponent<PlayerController>().invul = true;
        }

        shield.GetComponent<Animator>().SetBool("shieldActive", false);
    }
}
