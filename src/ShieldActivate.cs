using System.Collections;
using UnityEngine;

public class ShieldActivate : MonoBehaviour {
    /// <summary>
    /// Reacts only to Bonus_Kaska, and only when the first BonusesTrigger found reports a player
    /// pickup. A PlayerController in the parents is made invulnerable while the shield is shown.
    /// </summary>
    public void Shield(BonusesTrigger.Types type) {
        if (type == BonusesTrigger.Types.Bonus_Kaska) {
            if (FindObjectOfType<BonusesTrigger>().playerPicked) {
                GetComponent<Animator>().SetBool("shieldActive", true);
                if(GetComponentInParent<PlayerController>() != null) {
                    GetComponentInParent<PlayerController>().invul = true;
                }
                
                StartCoroutine(ShieldWait());
            }
        }
    }

    /// <summary>
    /// After 10 s the shield animation ends. Invulnerability clears when the "Korablik" pref is 0
    /// or absent; otherwise it stays set.
    /// </summary>
    IEnumerator ShieldWait() {
        yield return new WaitForSeconds(10f);
        GetComponent<Animator>().SetBool("shieldActive", false);
        if(PlayerPrefs.GetInt("Korablik") == 0 || PlayerPrefs.HasKey("Korablik") == false) {
            GetComponentInParent<PlayerController>().invul = false;
        }
        else if(GameLevelProgress.playerTankLevel == 4) {
            GetComponentInParent<PlayerController>().invul = true;
        }

        
    }
}
