/*
 * Spawns the level's 20 enemy tanks. One second after Start it instantiates all 20, hidden, from
 * the current level's prefab list. A repeating coroutine then activates them one at a time while
 * fewer than four are alive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public List<LevelData> levels = new();
	
    /// <summary>
    /// Spawn point index. spawnTanks cycles it 1, 2, 0, 1, 2, 0, so Map.spawnObjects needs at least
    /// three entries.
    /// </summary>
    private int curSpawn;
    private int curTank;
    private bool permissionSpawn = true;

    public static List<GameObject> tanks = new();

    private void FixedUpdate()
    {
        if (GameLevelProgress.gameOverState == true)
            gameObject.SetActive(false);
    }

    private void Start()
    {
        StartCoroutine(WaitSec());
        StartCoroutine(SpawnFormula());
    }

    private IEnumerator SpawnFormula()
    {
        if (GameLevelProgress.AIAlive < 4)
        {
            permissionSpawn = true;
        }

        // The delay shrinks with level: level 10 gives (100 - 20) * 60 / 3000 = 1.6 s, plus 1.5 s
        // more before a spawn.
        yield return new WaitForSeconds(((100 - (GameLevelProgress.currLevel * 2f)) * 60f) / 3000f);
        if (GameLevelProgress.AIalreadySpawned < 20 && permissionSpawn)
        {
            yield return new WaitForSeconds(1.5f);
            tankSetActive();
        }
        StartCoroutine(SpawnFormula());
    }

    private void tankSetActive()
    {
        if (GameLevelProgress.AIalreadySpawned < 20)
        {
            GameLevelProgress.AIalreadySpawned++;
            tanks[curTank].SetActive(true);
            // Hides the matching remaining-enemy icon, counting from the end: tank 0 hides icon
            // 19.
            InterfaceAI.InterfaceAIList[19 - curTank].SetActive(false);
            // Tanks 3, 6, 9, 12 and 15 carry a bonus.
            if (curTank == 3 || curTank == 9 || curTank == 15 || curTank == 6 || curTank == 12)
            {
                tanks[curTank].GetComponent<Animator>().SetBool("BonusSpawn", true);
                tanks[curTank].GetComponent<AITrigger>().bonus = true;
            }

            GameLevelProgress.AIAlive++;
            if (GameLevelProgress.AIAlive == 4)
            {
                permissionSpawn = false;
            }
            if (curTank < 19)
            {
                curTank++;
            }
        }
    }

    private void spawnTanks()
    {
        for (var i = 0; i < 20; i++)
        {
            curSpawn++;
            var position = Map.spawnObjects[curSpawn].transform.position;
            // levels is indexed by currLevel - 1, so level 1 uses levels[0]; the i-th prefab
            // becomes the i-th tank spawned.
            GameObject tank = Instantiate(levels[GameLevelProgress.currLevel - 1].tankPrefabs[i], position, Quaternion.identity);
            tank.SetActive(false);
            tanks.Add(tank);
            if(curSpawn == 2)
            {
                curSpawn = -1;
            }
        }
    }

    IEnumerator WaitSec()
    {
        yield return new WaitForSeconds(1);
        spawnTanks();
    }
}
