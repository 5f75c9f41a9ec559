/*
 * One part of a wall block. A bullet removes a brick part and lowers its block's wallsAlive,
 * clearing the block when the count reaches 0. Steel only plays a sound, unless the hit is a
 * player bullet at tank level 4, which clears every block above the part.
 */
using UnityEngine;

public class WallTrigger : MonoBehaviour {
    public Sprite brickSprite;
    public Sprite steelSprite;
    public bool isInvulnarable;
    public static AudioSource InvulbrickHitted;
    public static AudioSource brickHitted;
 


    void Start() {
        // Every part reassigns the same two static sources on Start, looked up by tag.
        InvulbrickHitted = GameObject.FindGameObjectWithTag("InvulBrickHitted").GetComponent<AudioSource>();
        brickHitted = GameObject.FindGameObjectWithTag("BrickHitted").GetComponent<AudioSource>();
    }

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.tag == "Bullet" && !isInvulnarable) {
            brickHitted.Play();
            gameObject.SetActive(false);
            // The first WallCleanse found among the parents, inactive ones included, holds the
            // count.
            GetComponentsInParent<WallCleanse>(true)[0].wallsAlive--;
            if (GetComponentsInParent<WallCleanse>(true)[0].wallsAlive == 0)
            {
                GetComponentsInParent<WallCleanse>(true)[0].Cleanse();
            }
        }
        // WeaponController.Fire sets playerOwner on the player's bullets.
        if (coll.tag == "Bullet" && isInvulnarable && GameLevelProgress.playerTankLevel == 4 && coll.GetComponent<BulletController>().playerOwner) {
            InvulbrickHitted.Play();

            var wallCleanses = GetComponentsInParent<WallCleanse>(true);

            foreach (var wallCleanse in wallCleanses)
            {
                wallCleanse.Cleanse();
            }
        }
        else if (coll.tag == "Bullet" && isInvulnarable)
        {
            InvulbrickHitted.Play();
        }
    }

    /// <summary>
    /// Switching to steel also brings back a part hidden by earlier hits, and counts it alive again
    /// in its block.
    /// </summary>
    public void ChangeState(bool isInvulnarable) {
        this.isInvulnarable = isInvulnarable;
        if (!isInvulnarable)
        {
            // Switching back to brick only swaps the sprite; a hidden part stays hidden.
            GetComponent<SpriteRenderer>().sprite = brickSprite;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = steelSprite;
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
                GetComponentsInParent<WallCleanse>(true)[0].wallsAlive++;
            }
        }
    }

}
