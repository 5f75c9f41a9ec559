/*
 * Marks a wall block in the Map grid: 5 when placed, and 0 plus hidden when cleared.
 */
using UnityEngine;

public class WallCleanse : MonoBehaviour {
    public int wallsAlive = 4;

    public void Cleanse() {
        // Cells are 32 units wide: position (96, 64) maps to Map.map[2, 3], with the row taken
        // from y.
        int tmpX = (int)(gameObject.transform.position.x / 32);
        int tmpY = (int)(gameObject.transform.position.y / 32);

        Map.map[tmpY, tmpX] = 0;

        gameObject.SetActive(false);
    }

    public void SetPositionOnMatrix() {
        int tmpX = (int)(gameObject.transform.position.x / 32);
        int tmpY = (int)(gameObject.transform.position.y / 32);

        Map.map[tmpY, tmpX] = 5;
    }
}
