/*
 * Moves a bullet along its local up axis at bulletSpeed*8 units per second, 480 at the default,
 * and deactivates it once no camera renders it.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    public float bulletSpeed = 60f;
    public bool AIOwner;
    public static int BulletsFromPlayer;
    public bool playerOwner;
    void FixedUpdate()
    {
        gameObject.transform.Translate(Vector3.up * Time.deltaTime * bulletSpeed * 8f);
    }

    void OnBecameInvisible()
    {
        gameObject.SetActive(false);
        // The player bullet count drops only for player-owned bullets and never below zero.
        if (playerOwner && BulletsFromPlayer > 0)
            BulletsFromPlayer--;

    }

}
