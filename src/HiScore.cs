/*
 * Displays InitializeMenu.currScore and lays out the blocks of level map 1000, with a horizontal
 * shift chosen from InitializeMenu.Aspect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HiScore : MonoBehaviour
{
	public Loader loader;
	public GameObject gameOverScreen;
	public Text Score;
	int[,] map;
	int mapWidth, mapHeight;
	Vector3 spawnPosition;
	List<GameObject> GameOverLoader = new List<GameObject>();
	void Start()
	{
		map = loader.GetLevelMap(1000);
		mapWidth = map.GetLength(1);
		mapHeight = map.GetLength(0);
		// The text is set only once in Start, so a later change to currScore is not shown.
		Score.text = InitializeMenu.currScore.ToString();
		StartCoroutine(CreateMap());
	}
	IEnumerator CreateMap()
	{
		for (int y = 0; y < mapHeight; y++)
		{
			for (int x = 0; x < mapWidth; x++)
			{
				GameObject objToSpawn = loader.GetSpawnableObjectByMapId(map[y, x]);
				if (objToSpawn == null)
					continue;
				// An aspect between 1.45 and 1.55 uses no shift, one between 1.7 and 1.85 shifts
				// left by 16, and anything else shifts right by 50, so column 3 with xOffset 0
				// lands at 96, 80 or 146.
				if (InitializeMenu.Aspect < 1.55f && InitializeMenu.Aspect > 1.45f)
				{
					spawnPosition = new Vector3(objToSpawn.GetComponent<Block>().xOffset + x * 32, y * 32, 0);
				}
				else if (InitializeMenu.Aspect < 1.85f && InitializeMenu.Aspect > 1.7f)
				{
					spawnPosition = new Vector3(objToSpawn.GetComponent<Block>().xOffset + (x * 32 - 16), y * 32, 0);
				}
				else
				{
					spawnPosition = new Vector3(objToSpawn.GetComponent<Block>().xOffset + (x * 32 + 50), y * 32, 0);
				}
				GameObject gameObject = Instantiate(objToSpawn, spawnPosition, Quaternion.identity);
				GameOverLoader.Add(gameObject);
			}
		}
		yield return null;
	}
}
