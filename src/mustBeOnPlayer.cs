/*
 * Empty marker whose attributes make Unity add the five required player components.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerController))]
[RequireComponent(typeof(WeaponController))]
[RequireComponent(typeof(PlayerTrigger))]
[RequireComponent(typeof(PistoletBonus))]
[RequireComponent(typeof(Block))]
public class mustBeOnPlayer : MonoBehaviour
{
}
