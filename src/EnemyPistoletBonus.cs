using UnityEngine;

public class EnemyPistoletBonus : MonoBehaviour
{
    public bool pistoleteOn;

    #region bonusSpawh

    private void OnEnable()
    {
        BonusesTrigger.OnBonusPickedUp += Pistolet;
    }
    /// <summary>
    /// Reacts to every pickup event but acts only on the pistol bonus when the player did not take
    /// it, and only on the enemy that touched it.
    /// </summary>
    void Pistolet(BonusesTrigger.Types type)
    {
        if (type == BonusesTrigger.Types.Bonus_Pistol && BonusesTrigger.lastPicked.playerPicked == false && BonusesTrigger.lastPicked.player == gameObject)
        {
            pistoleteOn = true;
            // Tints the first child's sprite, sets health to 5 and starts the animator flag that
            // marks the powered enemy.
            transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(0.05f, 1, 0f);
            GetComponent<AITrigger>().health = 5;
            GetComponent<Animator>().SetBool("PistoletikOn", true);

        }

    }
    /// <summary>
    /// Unsubscribing keeps the static event from calling a disabled or destroyed instance.
    /// </summary>
    private void OnDisable()  
    {
         BonusesTrigger.OnBonusPickedUp -= Pistolet;
    }
    #endregion
}
