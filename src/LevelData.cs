/*
 * Holds a serialised list of tank prefabs and has no behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelData : MonoBehaviour
{
	public List<GameObject> tankPrefabs = new List<GameObject>();
}
