/*
 * Reads level textures from Resources and turns them into integer grids by matching each pixel's
 * colour to a Block in blocks. It then maps grid ids back to the Block's GameObject for spawning.
 */
using System.Collections.Generic;
using UnityEngine;

public class Loader : MonoBehaviour
{
	public GameObject Aspect16;
	public List<Block> blocks = new List<Block>();
	public int[,] GetLevelMap(int levelId)
	{

		// Worlds 2 to 5 add 35, 70, 105 or 140 to the id, so world 3 level 4 loads Levels/74.
		// World 1 and any other value use the id unchanged.
		if (GameLevelProgress.currWorld == "1")
		{
			Texture2D mapTexture = (Texture2D)Resources.Load("Levels/" + (levelId).ToString());
			return ConvertTextureMapToArrayMap(mapTexture);
		}
		if (GameLevelProgress.currWorld == "2")
		{
			Texture2D mapTexture = (Texture2D)Resources.Load("Levels/" + (35 + levelId).ToString());
			return ConvertTextureMapToArrayMap(mapTexture);
		}
		if (GameLevelProgress.currWorld == "3")
		{
			Texture2D mapTexture = (Texture2D)Resources.Load("Levels/" + (70 + levelId).ToString());
			return ConvertTextureMapToArrayMap(mapTexture);
		}
		if (GameLevelProgress.currWorld == "4")
		{
			Texture2D mapTexture = (Texture2D)Resources.Load("Levels/" + (105 + levelId).ToString());
			return ConvertTextureMapToArrayMap(mapTexture);
		}
		if (GameLevelProgress.currWorld == "5")
		{
			Texture2D mapTexture = (Texture2D)Resources.Load("Levels/" + (140 + levelId).ToString());
			return ConvertTextureMapToArrayMap(mapTexture);
		}
		else
		{
			Texture2D mapTexture = (Texture2D)Resources.Load("Levels/" + (levelId).ToString());
			return ConvertTextureMapToArrayMap(mapTexture);
		}
	}

	int[,] ConvertTextureMapToArrayMap(Texture2D mapTexture)
	{
		int[,] map = new int[mapTexture.height, mapTexture.width];
		for (int y = 0; y < mapTexture.height; y++)
		{
			for (int x = 0; x < mapTexture.width; x++)
			{
				// GetPixel counts y from the texture's bottom row, so row 0 of the grid is the
				// bottom of the image.
				map[y, x] = ConvertColorIdToMapId(mapTexture.GetPixel(x, y));
			}
		}
		return map;
	}

	int ConvertColorIdToMapId(Color32 colorId)
	{
		// Alpha is forced to 255 so only the RGB values decide the match, and a colour with no
		// matching Block becomes 0.
		colorId.a = 255;
		foreach (Block block in blocks)
		{
			if (block.colorId.Equals(colorId))
				return block.mapId;
		}
		return 0;
	}

	public GameObject GetSpawnableObjectByMapId(int mapId)
	{
		foreach (Block block in blocks)
		{
			// The first Block with a matching mapId wins, and no match returns null, which the
			// callers shown here skip.
			if (block.mapId == mapId)
				return block.gameObject;
		}
		return null;
	}
}
