/*
 * Moves this object right by 30 at start. Once GameLevelProgress.playerLifes is 0 or -1, it slides
 * the object upward each frame while it is below a target 748 units above its shifted start.
 */
using UnityEngine;

public class GameOverSprite : MonoBehaviour
{
    Vector3 EndPos;
    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.GetString("Buttons") == "00")
        {
            gameObject.transform.position = gameObject.transform.position + new Vector3(30, 0, 0);
        }
        else
        {
            gameObject.transform.position = gameObject.transform.position + new Vector3(30, 0, 0);
        }
        EndPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 748, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (GameLevelProgress.playerLifes == 0 || GameLevelProgress.playerLifes == -1)
        {
            if (gameObject.transform.position != EndPos)
            {
                if (gameObject.transform.position.y < EndPos.y)
                {
                    // The speed is 256 units per second, so the 748-unit climb takes about 2.9
                    // seconds, and the last step can stop a little past the target.
                    gameObject.transform.Translate(Vector3.up * Time.deltaTime * 64f * 4f);
                }
            }
        }
    }
}
