/*
 * Builds a fixed game-over layout from level map 999, plays the game-over sound, then either shows
 * a high-score screen or goes straight back to the Game scene. Start reads the map and starts
 * CreateMap, which spawns every block and then picks the branch. Both branches end in
 * WaitAndLoadMenu, which hands the score to InitializeMenu.currScore and zeroes
 * GameLevelProgress.score before the reload.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    public Loader loader;
    public GameObject ScreenScore, HighScore, Loading;
    public Image Catrige1, Catrige2, Catrige3;
    int[,] map;
    int mapWidth, mapHeight;
    Vector3 spawnPosition;
    public AudioSource gameOver, SoundHighScore;
    /// <summary>
    /// Every spawned block is kept here so showScore can destroy them all before the high-score
    /// screen appears.
    /// </summary>
    List<GameObject> GameOverLoader = new List<GameObject>();
    // Start is called before the first frame update
    void Start()
    {
        ScreenScore.SetActive(false);

        map = loader.GetLevelMap(999);
        mapWidth = map.GetLength(1);
        mapHeight = map.GetLength(0);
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
                // Columns are 32 units apart, shifted right by 64 plus the block's xOffset, so
                // column 2 with xOffset 0 lands at x = 128.
                spawnPosition = new Vector3((objToSpawn.GetComponent<Block>().xOffset) + (x * 32 + 64), y * 32, 0);
                GameObject gameObject = Instantiate(objToSpawn, spawnPosition, Quaternion.identity);
                GameOverLoader.Add(gameObject);
            }
        }
        yield return null;
        gameOver.Play();
        // Both comparisons are strict, so a score equal to the stored best or to exactly 20000
        // takes the menu path with no high-score screen.
        if (GameLevelProgress.score > GameLevelProgress.gameHiScore && GameLevelProgress.score > 20000)
        {
            GameLevelProgress.HiScore = GameLevelProgress.score;
            GameLevelProgress.gameHiScore = GameLevelProgress.score;
            PlayerPrefs.SetInt("HiScore", GameLevelProgress.gameHiScore);
            StartCoroutine(showScore());
        }
        else
        {
            StartCoroutine(WaitAndLoadMenu());
        }
    }
    IEnumerator WaitAndLoadMenu()
    {
        // StartCoroutine runs these lines before the first wait, so currScore is already set in
        // the same frame the coroutine starts.
        InitializeMenu.currScore = GameLevelProgress.score;
        GameLevelProgress.score = 0;

        yield return new WaitForSeconds(3f);
        GameLevelProgress.gameOverState = false;

        Loading.SetActive(true);
        yield return new WaitForSeconds(1f);

        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("Game");
    }
    IEnumerator showScore()
    {
        GameObject.Find("Sound - PlayerMove").GetComponent<AudioSource>().Stop();
        yield return new WaitForSeconds(5f);
        foreach (GameObject go in GameOverLoader)
            Destroy(go);
        GameOverLoader.Clear();
        HighScore.SetActive(true);
        SoundHighScore.Play();
        StartCoroutine(WaitAndLoadMenu());
    }
}
