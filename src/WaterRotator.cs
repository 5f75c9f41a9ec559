/*
 * Empty component: it has no fields or methods, so it has no effect.
 */
using UnityEngine;

public class WaterRotator : MonoBehaviour {
}
