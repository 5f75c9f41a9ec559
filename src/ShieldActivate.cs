using System.Collections;
using UnityEngine;

public class ShieldActivate : MonoBehaviour {
    /// <summary>
    /// Reacts only to Bonus_Kaska, and only when the bonus being picked up reports a player
    /// pickup. A PlayerController in the parents is made invulnerable while the shield is shown.
    /// </summary>
    public void Shield(BonusesTrigger.Types type) {
        if (type == BonusesTrigger.Types.Bonus_Kaska) {
            if (BonusesTrigger.lastPicked.playerPicked) {
                GetComponent<Animator>().SetBool("shieldActive", true);
                if(GetComponentInParent<PlayerController>() != null) {
                    GetComponentInParent<PlayerController>().invul = true;
                }
                
                // A new shield restarts the 10 s instead of being ended by the earlier one.
                StopAllCoroutines();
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
        if(GetComponentInParent<PlayerController>() == null) {
            yield break;
        }
        if(PlayerPrefs.GetInt("Korablik") == 0 || PlayerPrefs.HasKey("Korablik") == false) {
            GetComponentInParent<PlayerController>().invul = false;
        }
        else if(GameLevelProgress.playerTankLevel == 4) {
            GetComponentInParent<PlayerController>().invul = true;
        }

        
    }
}
