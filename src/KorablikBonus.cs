/*
 * Listens for bonus pickups. When a player picks up the Bonus_Korablik type while this object sits
 * under a PlayerController, it saves a Korablik pref, sets invul on the first PlayerController
 * found and turns the boat on. While either flag is on, entering a Water trigger zeroes the
 * Map.map cells of its WaterClear blocks, and leaving the trigger writes 7 back.
 */
using UnityEngine;

public class KorablikBonus : MonoBehaviour
{
    public bool korablikOn = false;
    public bool korablikEnemyOn = false;
    Map map;
    public SpriteRenderer KBS;
    // Start is called before the first frame update
    void Start()
    {
        map = FindObjectOfType<Map>();
    }
    private void OnEnable()
    {
        // The subscription is tied to enable and disable, so disabled or destroyed instances stop
        // receiving the static event.
        BonusesTrigger.OnBonusPickedUp += Korablik;
    }
    void Korablik(BonusesTrigger.Types type)
    {
        if (type == BonusesTrigger.Types.Bonus_Korablik)
        {
            // Only a player pickup stores the "Korablik" pref and makes the player invulnerable,
            // and only the player's own boat turns on: enemy boats are left alone.
            if (BonusesTrigger.lastPicked.playerPicked == true && GetComponentInParent<PlayerController>() != null)
            {
                PlayerPrefs.SetInt("Korablik", 1);
                FindObjectOfType<PlayerController>().invul = true;
                korablikOn = true;
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Water")
        {
            if (korablikOn == true || korablikEnemyOn == true)
            {
                foreach (WaterClear waterClear in collision.GetComponents<WaterClear>())
                {
                    // Each WaterClear component on the collider's object clears the cell at its
                    // Block's blockY, blockX. The row comes first, matching the grid's [row,
                    // column] layout.
                    Map.map[waterClear.gameObject.GetComponent<Block>().blockY, waterClear.gameObject.GetComponent<Block>().blockX] = 0;
                }
            }
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Water")
        {
            if (korablikOn == true || korablikEnemyOn == true)
            {
                foreach (WaterClear waterClear in collision.GetComponents<WaterClear>())
                {
                    Map.map[waterClear.gameObject.GetComponent<Block>().blockY, waterClear.gameObject.GetComponent<Block>().blockX] = 7;


                }
            }
        }
    }
    private void OnDisable()
    {
        BonusesTrigger.OnBonusPickedUp -= Korablik;
    }
}
