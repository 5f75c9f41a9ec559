using UnityEngine;

/// <summary>
/// Grid block; blockX and blockY are its cell in the 32-pixel tile matrix.
/// </summary>
public class Block : MonoBehaviour {
	public int mapId; // id в матрице 
	public Color32 colorId;

	public float xOffset;

	public int blockX, blockY;

	void Start() {
		blockX = (int)(gameObject.transform.position.x / 32); // Смещение по x в матрице
		blockY = (int)(gameObject.transform.position.y / 32); // Смещение по y в матрице
	}
}
