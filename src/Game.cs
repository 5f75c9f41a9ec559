/*
 * On start, spawns the player's car at a fixed respawn point and builds a pool of 100 inactive
 * border objects. `RespawnCar` must run after `RespawnPoint` is assigned, which is why it comes
 * second in `Start`.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game : MonoBehaviour
{
    public GameObject borderPrefab;
    public GameObject ourCarPrefab;
    public List<GameObject> bordersPool;
    GameObject ourCar;

    public Vector3 RespawnPoint;

    void Start()
    {
        RespawnPoint = new Vector3(0, -1.8f, 0);

        RespawnCar();

        //создается пул для бордеров
        CreateBordersPool();
    }

    void RespawnCar()
    {
        ourCar = Instantiate(ourCarPrefab, RespawnPoint, Quaternion.identity);
    }

    void CreateBordersPool()
    {
        bordersPool = new List<GameObject>();
        // Every pooled border starts inactive at the origin. Each call replaces the list instead
        // of adding to it.
        for(int i=0; i< 100;i++)
        {
            GameObject borders = Instantiate(borderPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            borders.SetActive(false);
            bordersPool.Add(borders);
        }
    }


}
