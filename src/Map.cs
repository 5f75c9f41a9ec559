/*
 * Builds the current level from a grid of map ids. Awake loads the grid, CreateMap spawns a prefab
 * for each cell that has one and records the spawns in static lists that survive scene reloads,
 * then CorPauseInter re-enables play after one second.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Map : MonoBehaviour
{
    public static List<GameObject> allObject = new List<GameObject>();
    public static List<GameObject> spawnObjects = new List<GameObject>();
    public Loader loader;
    public static int[,] mapFPlayer;
    public static int[,] map;
    public static int mapWidth;
    public static int mapHeight;
    public Button Pause;
    public Button Menu;
    public GameObject canvas;
    public GameObject mainCameraLook;
    public GameObject interfacePos;
    public GameObject gameStart;
   private void Awake()
    {
        GameLevelProgress.gameOverState = false;

        map = loader.GetLevelMap(GameLevelProgress.currLevel);
        mapFPlayer = loader.GetLevelMap(GameLevelProgress.currLevel); 
        // The grid is indexed [row, column], so dimension 1 is the width and dimension 0 the
        // height.
        mapWidth = map.GetLength(1);
        mapHeight = map.GetLength(0);

        StartCoroutine(CreateMap());

    }
   
    System.Collections.IEnumerator CreateMap()
    {

        for (int i = 0; i < mapHeight; i++)
        {
            for (int j = 0; j < mapWidth; j++)
            {
                GameObject go = loader.GetSpawnableObjectByMapId(map[i, j]);
                if (go == null)
                {
                    continue;
                }

                // Cells are 32 units apart: row 2, column 3 with xOffset 0 lands at (96, 64, 0).
                Vector3 pos = new Vector3(go.GetComponent<Block>().xOffset + j * 32, i * 32, 0);
                var spawnedObject = Instantiate(go, pos, Quaternion.identity);
                // The id is read from the spawned Block, not from the cell: 5 marks base walls and
                // 3 marks spawn points.
                if (spawnedObject.GetComponent<Block>().mapId == 5)
                {
                    BaseManager.baseWalls.Add(spawnedObject.GetComponent<Wall>());
                }
                if (spawnedObject.GetComponent<Block>().mapId == 3)
                {
                    spawnObjects.Add(spawnedObject);
                    // Spawn points are cleared to 0 in map after they are recorded.
                    map[i, j] = 0;
                }
                // The lists are static, so entries persist until MenuNavigate destroys the objects
                // and clears the lists.
                allObject.Add(spawnedObject);
            }
        }
        StartCoroutine(CorPauseInter());
        Menu.interactable = true;

        yield return null;
    }

    System.Collections.IEnumerator CorPauseInter()
    {
        yield return new WaitForSeconds(1f);

        GameLevelProgress.RandomPermission = true;
        GameLevelProgress.timeStop = false;
        Pause.interactable = true;
    }
}
