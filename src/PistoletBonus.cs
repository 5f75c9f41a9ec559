/*
 * Listens for bonus pickups while enabled. When the player picks up the pistol bonus, it saves a
 * flag, raises the tank level to 4, swaps the player's animator bools and makes the player
 * invulnerable.
 */
using UnityEngine;

public class PistoletBonus : MonoBehaviour
{
    public bool pistoleteOn = false;
    WeaponController weapon;
    void Start()
    {
        weapon = GetComponent<WeaponController>();
    }
    void OnEnable()
    {
        // OnDisable removes this handler, so each enable adds it once.
        BonusesTrigger.OnBonusPickedUp += Pistolet;
    }
    void Pistolet(BonusesTrigger.Types type)
    {
        if (type == BonusesTrigger.Types.Bonus_Pistol && BonusesTrigger.lastPicked.playerPicked)
        {
            PlayerPrefs.SetInt("Pistolet", 1);
            // Example: at level 2 the bool isLevel2 is cleared and isLevel4 is set.
            string currLevel = "isLevel" + GameLevelProgress.playerTankLevel.ToString();
            GameLevelProgress.playerTankLevel = 4;
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            string newLevel = "isLevel" + GameLevelProgress.playerTankLevel.ToString();
            player.GetComponent<Animator>().SetBool(currLevel, false);
            player.GetComponent<Animator>().SetBool(newLevel, true);
            FindObjectOfType<PlayerController>().invul = true;
            pistoleteOn = true;
        }
    }

    void OnDisable()
    {
        BonusesTrigger.OnBonusPickedUp -= Pistolet;
    }
}
