/*
 * Spawns a grid of 20 icons in 10 rows of 2, starting at (865, 725) and stepping 33 units right,
 * then 33 down. Each icon is appended to a static shared list, which Start never clears.
 */
using System.Collections.Generic;
using UnityEngine;

public class InterfaceAI : MonoBehaviour
{
	public GameObject InterfAITank;
	Vector3 PosInterfAI = new Vector3(865, 725, 0);
	public static List<GameObject> InterfaceAIList = new List<GameObject>();
	// Start is called before the first frame update
	void Start()
	{
		for (int y = 0; y < 10; y++)
		{
			for (int x = 0; x < 2; x++)
			{
				GameObject icon = Instantiate(InterfAITank, PosInterfAI, Quaternion.identity);
				PosInterfAI.x = PosInterfAI.x + 33;
				InterfaceAIList.Add(icon);
			}
			PosInterfAI.x = 865;
			PosInterfAI.y = PosInterfAI.y - 33;
		}
	}
}
