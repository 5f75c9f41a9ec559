/*
 * Drives an enemy tank on a grid of 32-unit cells shared through Map.map, where each tank holds a
 * 2x2 footprint: its anchor cell is written as 3 and the cells at x+1, y-1 and both as 11. Start
 * tints the tank by health and builds one pooled bullet. After a one-second grace it starts a
 * self-restarting fire loop and random wandering. Timers later switch the state to chasing the
 * player or the base. SetWeight then floods step counts out from the target, MoveAI moves one cell
 * downhill, and the two coroutines start each other every cell. Ten rounds stuck drops back to
 * random moves, which hand back to pathfinding after eleven more steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AIMovement : MonoBehaviour {

    #region def

    /// <summary>
    /// Static, so this one list holds the labels of every tank; MoveAI destroys and clears the
    /// whole list on each step.
    /// </summary>
    public static List<GameObject> debugLabels = new List<GameObject>();
    /// <summary>
    /// Instantiated once per map cell when check is set, showing that cell's value in SetWeight's
    /// distance map.
    /// </summary>
    public GameObject asdf;
    public bool debug;
    public bool check;
    private GameObject player;
    /// <summary>
    /// Target grid cell, taken from a world position divided by 32 and truncated.
    /// </summary>
    private int tX;
    private int tY;
    private int startPosX;
    private int startPosY;
    private int currX;
    private int currY;
    /// <summary>
    /// Static list holding every tank's single pooled bullet, filled by InitializeBullet.
    /// </summary>
    public static List<GameObject> bullets = new List<GameObject>();
    public Transform gun;
    public GameObject bulletPrefab;
    private GameObject bulletInUse;
    private Transform AISprite;
    private SpriteRenderer thisColor;
    public bool invul;
    /// <summary>
    /// Holds "top", "right", "bot" or "left" as set by ChooseRandomDirection; RandomMovement
    /// compares it by string.
    /// </summary>
    private string randomDirection;
    private float randFloat;
    /// <summary>
    /// Static: all tanks play and pause this same source, so one tank pausing it silences the
    /// movement sound for all.
    /// </summary>
    public static AudioSource SMove;
    /// <summary>
    /// Shared by all tanks so MoveAI calls SMove.Play only when no tank has already started it.
    /// </summary>
    public static bool moving = false;
    /// <summary>
    /// MoveAI raises this by one per round spent in place and switches to random wandering at 10;
    /// MoveRandom raises it per step and returns to pathfinding above 10.
    /// </summary>
    private int changeState;
    /// <summary>
    /// Both movers advance 4 * speedAI units per second: the default 32 gives 128 units per second,
    /// so one 32-unit cell takes a quarter second.
    /// </summary>
    public float speedAI = 32f;
    private bool movePermission = true;
    public enum states { random, targetPlayer, targetBase };
    public states AIState;
    /// <summary>
    /// Random steps left before RandomMovement forces a new direction; ChooseRandomDirection resets
    /// it to 8.
    /// </summary>
    private int randomCounter = 4;

    #endregion

    //MAIN LOGIC//
    private void Awake()
    {
        // Start reads this object's position as the first target cell, so an object tagged Player
        // must exist when Awake runs.
        player = GameObject.FindGameObjectWithTag("Player");
        // Child 0 is the sprite that gets rotated; its rotation also decides the bullet direction
        // in Fire.
        AISprite = transform.GetChild(0);
    }
    /// <summary>
    /// Holds invul for five seconds, then clears the shield animation flag on child 6 before
    /// clearing invul.
    /// </summary>
    public IEnumerator InvulEnemy()
    {
        invul = true;
        yield return new WaitForSeconds(5f);
        transform.GetChild(6).GetComponent<Animator>().SetBool("shieldActive", false);
        invul = false;
    }
    private void Start()
    {
        // Grid cell is the world coordinate divided by 32 and truncated, e.g. x = 100 gives cell
        // 3.
        startPosX = (int)(gameObject.transform.position.x / 32);
        startPosY = (int)(gameObject.transform.position.y / 32);
        tX = (int)(player.transform.position.x / 32);
        tY = (int)(player.transform.position.y / 32);
        SMove = GameObject.FindGameObjectWithTag("SMove").GetComponent<AudioSource>();
        // Stays invulnerable until waitTillStart clears the flag one second later.
        invul = true;
        thisColor = AISprite.GetComponent<SpriteRenderer>();
        // Health 5, 4, 3 and 1 each get a fixed tint; any other value leaves the sprite color
        // unchanged. ChangeColor repeats this table.
        if (GetComponent<AITrigger>().health == 5)
        {
            thisColor.color = new Color(0.05f, 1f, 0f);
        }
        if (GetComponent<AITrigger>().health == 3)
        {
            thisColor.color = new Color(1f, 1f, 0.4f); 
        }
        if (GetComponent<AITrigger>().health == 4)
        {
            thisColor.color = new Color(0.45f, 0.8f, 0.4f);
        }
        if (GetComponent<AITrigger>().health == 1)
        {
            thisColor.color = new Color(1f, 1f, 1f);
        }
        AISprite = transform.GetChild(0);
        // Must run before waitTillStart starts the fire loop, since Fire reads bulletInUse.
        InitializeBullet();
        StartCoroutine(waitTillStart());
        AIState = states.random;
        StatesStart();
    }

    private void StatesStart()
    {
        // Both timers run independently and each sets the state once, so whichever fires later
        // decides it. Random.Range with ints excludes the max, giving whole-second waits of 6 to
        // 19 and 12 to 39.
        StartCoroutine(TargetPlayer());
        StartCoroutine(TargetBase());
    }
    
    private IEnumerator TargetPlayer()
    {
        yield return new WaitForSeconds(Random.Range(6, 20));
        AIState = states.targetPlayer;
    }
    private IEnumerator TargetBase()
    {
        yield return new WaitForSeconds(Random.Range(12, 40));
        AIState = states.targetBase;
    }
    private void RandomFloat()
    {
        // The float overload includes both ends, so the delay lies anywhere from 0 to 2.5 seconds.
        randFloat = Random.Range(0f, 2.5f);
    }
    /// <summary>
    /// Instead of looping, each run starts a fresh copy of itself after its delay, so the cycle
    /// lasts the tank's lifetime. A stopped clock or a cleared permissionFire only skips that shot.
    /// </summary>
    private IEnumerator WaitNDFire()
    {
        RandomFloat();
        yield return new WaitForSeconds(randFloat);
        if (GameLevelProgress.timeStop == false && permissionFire)
        {
            Fire();
        }
        StartCoroutine(WaitNDFire());
    }
    private IEnumerator waitTillStart()
    {

        // Spawn grace: no firing or moving during this second.
        yield return new WaitForSeconds(1f);
        invul = false;
        StartCoroutine(WaitNDFire());
        ChooseRandomDirection();
        RandomMovement();
    }
    /// <summary>
    /// Builds a distance map from the target cell to the start anchor for a 2x2 tank, then hands it
    /// to MoveAI one frame later.
    /// </summary>
    IEnumerator SetWeight(int startX, int startY, int targetX, int targetY)
    {
        // When time is stopped it waits a second first; the end of the method restarts it while
        // time stays stopped, so it polls once per second.
        if(GameLevelProgress.timeStop == true)
        {
            yield return new WaitForSeconds(1f);
        }
        bool add = true;
        // cMap codes: -2 blocked, -1 open and not yet reached, 0 the target, positive values the
        // number of one-cell moves to the target.
        int[,] cMap = new int[Map.mapHeight, Map.mapWidth];
        int step = 0;

        for (int y = 0; y < Map.mapHeight; y++)
        {
            for (int x = 0; x < Map.mapWidth; x++)
            {
                // Map values 0, 6 and 8 count as open, as do this tank's own anchor and footprint;
                // other tanks' anchors and every other value are blocked.
                if (Map.map[y, x] == 0)
                {
                    cMap[y, x] = -1;
                }
                else if (Map.map[y, x] == 3 && y == startY && x == startX)
                {
                    cMap[y, x] = -1;
                }
                else if (Map.map[y, x] == 11) {
                    // Cells marked 11 are the other three cells of a tank's 2x2 footprint. Those
                    // of this tank's own footprint (the start row and the one below, the start
                    // column and the one to its right) are treated as open so this tank is not
                    // blocked by its own body; other tanks' bodies stay blocked.
                    if ((y + 1 == startY || y == startY) && (x == startX || x - 1 == startX))
                    {
                        cMap[y, x] = -1;
                        continue;
                    }
                    cMap[y, x] = -2;
                }
                else if (Map.map[y, x] == 6 || Map.map[y, x] == 8)
                {
                    cMap[y, x] = -1;
                }
                else
                {
                    cMap[y, x] = -2;
                }
            }
        }
        //Large AI check
        #region LargeCheck
        cMap[targetY, targetX] = 0;
        // The target's other three footprint cells are forced open whatever the map holds there.
        // This needs targetY >= 1 and targetX + 1 < mapWidth, or these writes index outside the
        // array.
        cMap[targetY, targetX + 1] = -1;
        cMap[targetY - 1, targetX] = -1;
        cMap[targetY - 1, targetX + 1] = -1;

        if (check == true)
        {
            for (int y = 0; y < Map.mapHeight; y++)
            {
                for (int x = 0; x < Map.mapWidth; x++)
                {
                    // Labels sit 16 units, half a cell, right of each cell corner.
                    var blockPos = new Vector3(16 + (x * 32), y * 32, 0);
                    var spaceObj = Instantiate(asdf, blockPos, Quaternion.identity);
                    spaceObj.GetComponent<Canvas>().GetComponentInChildren<Text>().text = cMap[y, x].ToString();
                    debugLabels.Add(spaceObj);
                }
            }
        }
        #endregion
        // Each pass finds cells equal to step and gives step + 1 to any neighbour anchor whose
        // whole 2x2 footprint is open. Cells numbered in a pass hold step + 1, so they are
        // expanded only on the next pass.
        while (add)
        {
            add = false;
            for (int y = 0; y < Map.mapHeight; y++)
            {
                for (int x = 0; x < Map.mapWidth; x++)
                {

                    if (cMap[y, x] == step)
                    {
                        //free one block check//

                        if (x - 1 >= 0 && y - 1 >= 0 &&
                            cMap[y, x - 1] != -2 &&
                            cMap[y, x - 1] == -1 &&
                            cMap[y, x - 1] != 0 &&
                            cMap[y - 1, x - 1] != -2 &&
                            cMap[y - 1, x - 1] != 0)
                        {
                            cMap[y, x - 1] = step + 1;
                        }
                        // Anchor at y-1: needs (y-1, x), (y-1, x+1) and (y-2, x) unreached and
                        // (y-2, x+1) neither blocked nor the target.
                        if (y - 2 >= 0 && x + 1 < Map.mapWidth &&
                                cMap[y - 1, x] == -1 &&
                                cMap[y - 2, x] != -2 &&
                                cMap[y - 2, x] == -1 &&
                                cMap[y - 2, x] != 0 &&
                                cMap[y - 2, x + 1] != -2 &&
                                cMap[y - 2, x + 1] != 0 &&
                                cMap[y - 1, x + 1] == -1)
                                {
                            cMap[y - 1, x] = step + 1;
                        }
                        // Anchor at x+1: needs column x+2 in rows y and y-1 plus (y-1, x+1) free.
                        if (x + 2 < Map.mapWidth &&
                                y - 1 >= 0 &&
                                cMap[y, x + 1] == -1 &&
                                cMap[y, x + 2] != -2 &&
                                cMap[y, x + 2] == -1 &&
                                cMap[y, x + 2] != 0 &&
                                cMap[y - 1, x + 2] != -2 &&
                                cMap[y - 1, x + 2] != 0 &&
                                cMap[y - 1, x + 1] == -1)
                        {
                            cMap[y, x + 1] = step + 1;
                        }
                        // Anchor at y+1: needs (y+1, x) unreached and (y+1, x+1) neither blocked
                        // nor the target; row y is the current footprint.
                        if (y + 1 < Map.mapHeight 
                            && x + 1 < Map.mapWidth 
                            && cMap[y + 1, x] != -2 
                            && cMap[y + 1, x] == -1 
                            && cMap[y + 1, x] != 0 
                            && cMap[y + 1, x + 1] != -2
                            && cMap[y + 1, x + 1] != 0
                            )
                        {
                            cMap[y + 1, x] = step + 1;
                        }
                    }
                }
            }
            step++;
            add = true;
            // Stops once the start is numbered or after mapWidth * mapHeight passes; an
            // unreachable start keeps -1. Example: target (5,5), start (5,8) on open ground: x =
            // 6, 7, 8 get 1, 2, 3 and the loop ends at step 3.
            if (cMap[startY, startX] != -1)
            {
                add = false;
            }
            if (step > Map.mapWidth * Map.mapHeight)
            {
                add = false;
            }
        }
        yield return null;
        // If time stopped during the fill, the map is dropped and SetWeight restarts with the same
        // target.
        if (GameLevelProgress.timeStop == false)
        {
            StartCoroutine(MoveAI(cMap, startX, startY));
        }
        else if (GameLevelProgress.timeStop == true)
        {
            StartCoroutine(SetWeight(startX, startY, targetX, targetY));
        }
        
    }

    /// <summary>
    /// Checks x+1, y+1, x-1 and y-1 in that order and takes the first neighbour whose value is
    /// positive and below the current one. A neighbour of 1 touches the target, so the tank turns
    /// toward it but stays: anchors two cells apart put the 2x2 bodies side by side.
    /// </summary>
    IEnumerator MoveAI(int[,] weightMap, int myPosX, int myPosY)
    {
        int newX = myPosX;
        int newY = myPosY;
        // Net effect with the lines below: a step leaves changeState unchanged, a stuck round adds
        // 1, and stopping beside the target goes 0, -1, +1 to end at 0. An unreachable start (-1)
        // matches no neighbour, so ten such rounds trigger random movement.
        changeState += 1;
        
        // right
        if (myPosX + 1 < Map.mapWidth &&
            weightMap[myPosY, myPosX + 1] < weightMap[myPosY, myPosX] &&
            weightMap[myPosY, myPosX + 1] > 0)
        {
            AISprite.transform.rotation = Quaternion.Euler(0, 0, 90);
            // Child 2 is kept at the sprite's rotation.
            transform.GetChild(2).transform.rotation = AISprite.transform.rotation;
            if (weightMap[myPosY, myPosX + 1] > 1)
            {
                newX = myPosX + 1;
                

            }
            if (weightMap[myPosY, myPosX + 1] == 1 || weightMap[myPosY, myPosX + 1] == 0)
            {
                changeState = 0;
               
            }
            
        }
        //bot
        else if (myPosY + 1 < Map.mapHeight &&
            weightMap[myPosY + 1, myPosX] < weightMap[myPosY, myPosX] &&
            weightMap[myPosY + 1, myPosX] > 0)
        {
            AISprite.transform.rotation = Quaternion.Euler(0, 0, 180);
            transform.GetChild(2).transform.rotation = AISprite.transform.rotation;
            if (weightMap[myPosY + 1, myPosX] > 1)
            {
                newY = myPosY + 1;
                
            }
            if (weightMap[myPosY + 1, myPosX] == 1 || weightMap[myPosY + 1, myPosX] == 0)
            {
                changeState = 0;
                
            }
        }
        //left
        else if (myPosX > 0 &&
            weightMap[myPosY, myPosX - 1] < weightMap[myPosY, myPosX] &&
            weightMap[myPosY, myPosX - 1] > 0)
        {
            AISprite.transform.rotation = Quaternion.Euler(0, 0, 270);
            transform.GetChild(2).transform.rotation = AISprite.transform.rotation;
            if (weightMap[myPosY, myPosX - 1] > 1)
            {
                newX = myPosX - 1;
               
            }
            if (weightMap[myPosY, myPosX - 1] == 1 || weightMap[myPosY, myPosX - 1] == 0)
            {
                changeState = 0;
                
            }
        }
        //top
        else if (myPosY > 0 &&
            weightMap[myPosY - 1, myPosX] < weightMap[myPosY, myPosX] &&
            weightMap[myPosY - 1, myPosX] > 0)
        {
            AISprite.transform.rotation = Quaternion.Euler(0, 0, 0);
            transform.GetChild(2).transform.rotation = AISprite.transform.rotation;
            if (weightMap[myPosY - 1, myPosX] > 1)
            {
                newY = myPosY - 1;
               
            }
            if (weightMap[myPosY - 1, myPosX] == 1 || weightMap[myPosY - 1, myPosX] == 0)
            {
                changeState = 0;
               
            }
        }
        if(weightMap[newY, newX] != 1 && weightMap[newY, newX] != 0)
        {
            changeState -= 1;
        }
        // Heading for the base at anchor (8, 3) with Map.map[1, 8] empty, the tank drops two rows,
        // e.g. newY 3 to 1, onto the base anchor instead of stopping beside it.
        if(AIState == states.targetBase &&
            gameObject.transform.position == new Vector3(8 * 32, 3 * 32, 0)
               && Map.map[1, 8] == 0)
        {
            newY = newY - 2;
            
        }

        // A tank anchored at (8, 1) writes 3 there, so this keeps changeState at 0 and the tank
        // keeps targeting.
        if(Map.map[1, 8] == 3)
        {
            changeState = 0;
        }

        // MoveTowards lands exactly on the target, so exact equality ends the loop; with
        // movePermission false the loop stops at once and the map still records the new cell.
        while (gameObject.transform.position != new Vector3(newX * 32, newY * 32, 0) 
        && movePermission)
        {
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(newX * 32, newY * 32, 0), Time.deltaTime * 4 * speedAI);
            
            yield return true;
        }

        // As in MoveRandom, the old footprint is cleared before the new one is written.
        Map.map[myPosY, myPosX] = 0;
        Map.map[myPosY, myPosX + 1] = 0;
        Map.map[myPosY - 1, myPosX] = 0;
        Map.map[myPosY - 1, myPosX + 1] = 0;

        // When the tank did not move, new equals old, so the footprint is rewritten in place.
        Map.map[newY, newX] = 3;
        Map.map[newY - 1, newX] = 11;
        Map.map[newY, newX + 1] = 11;
        Map.map[newY - 1, newX + 1] = 11;

        // At the base anchor the tank always faces rotation 90, whatever direction it arrived
        // from.
        if (newY == 1 && newX == 8)
        {
            AISprite.transform.rotation = Quaternion.Euler(0, 0, 90);

        }
        transform.GetChild(2).transform.rotation = AISprite.transform.rotation;
        if (myPosX == newX && myPosY == newY)
        {
            changeState++;
            
        }
        if (myPosX != newX || myPosY != newY)
        {


            GetComponent<Animator>().SetBool("isMoving", true);
            // Only the first moving tank starts the shared sound; any tank that stays in place
            // clears the flag and pauses it.
            if(moving == false)
            {
                moving = true;
                SMove.Play();
            }
            
        }
        else
            
        {
            GetComponent<Animator>().SetBool("isMoving", false);
            moving = false;
            SMove.Pause();
        }
        // debugLabels is static, so this clears debug labels placed by every tank, not only this one.
        foreach (GameObject a in debugLabels)
        {
            Destroy(a);
        }
        debugLabels.Clear();
        // The next target comes from PlayerController's grid fields, whereas Start and MoveRandom
        // divide the player's world position by 32.
        tX = PlayerController.playerX;
        tY = PlayerController.playerY;
        // Below 10 the chase continues from the new anchor, and the base target is cell (8, 1). At
        // 10 or more the tank picks a random direction, wanders and resets the counter.
        if (AIState == states.targetPlayer && changeState < 10)
        {
            StartCoroutine(SetWeight(newX, newY, tX, tY));


        }
        else if(AIState == states.targetBase && changeState < 10)
        {
            StartCoroutine(SetWeight(newX, newY, 8, 1));
        }
        else if (changeState> 9)
        {
            
            ChooseRandomDirection();
            RandomMovement();
            changeState = 0;
        }
        
       
    }
    /// <summary>
    /// Each tank owns one bullet, created inactive and reused; tanks with tankLevel above 2 get
    /// bulletSpeed 80.
    /// </summary>
    private void InitializeBullet()
    {
        bulletInUse = Instantiate(bulletPrefab);
        bulletInUse.GetComponent<BulletController>().AIOwner = true;
        if (GetComponent<AITrigger>().tankLevel > 2)
        {
            bulletInUse.GetComponent<BulletController>().bulletSpeed = 80f;
        }
        bulletInUse.SetActive(false);
        bullets.Add(bulletInUse);
    }
    public bool permissionFire = true;
    private void Fire()
    {
       

        // An active bullet is still in flight, so a tank never has more than one.
        if (bulletInUse.activeSelf == false)
        {

            bulletInUse.transform.position = gun.position;
            // The bullet's rotation is the sprite's plus 180 degrees: 0 gives 180, 90 gives 270,
            // 180 gives 0, 270 gives 90. If the sprite matches none, the bullet keeps its last
            // rotation.
            if (AISprite.transform.rotation == Quaternion.Euler(0, 0, 0))
            {
                bulletInUse.transform.rotation = Quaternion.Euler(0, 0, 180);
                
                

            }
            if (AISprite.transform.rotation == Quaternion.Euler(0, 0, 90))
            {
                bulletInUse.transform.rotation = Quaternion.Euler(0, 0, 270);
                
                
               

            }
            if (AISprite.transform.rotation == Quaternion.Euler(0, 0, 180))
            {
               
               bulletInUse.transform.rotation = Quaternion.Euler(0, 0, 0);

               
            }
            if (AISprite.transform.rotation == Quaternion.Euler(0, 0, 270))
            {
                bulletInUse.transform.rotation = Quaternion.Euler(0, 0, 90);
               
               


            }
            bulletInUse.SetActive(true);
        }
    }
    #region Random movement
    /// <summary>
    /// Moves one cell toward randomDirection when the two cells the body would enter are both 0,
    /// both 6 or both 8; mixed pairs such as 0 and 6 do not pass. When blocked it turns that way
    /// and waits a second.
    /// </summary>
    public void RandomMovement()
    {
        // While time is stopped and the shared flag is false, this retries every 0.25 seconds.
        if (GameLevelProgress.RandomPermission == false && GameLevelProgress.timeStop == true)
        {
            StartCoroutine(WaitTillRandomMove());
            return;
        }
        int myPosX = (int)(gameObject.transform.position.x / 32);
        int myPosY = (int)(gameObject.transform.position.y / 32);
        int lastPosX = myPosX;
        int lastPosY = myPosY;

        // After eight steps the counter reaches 0 and a new direction is forced.
        if (randomCounter == 0)
        {
            ChooseRandomDirection();
            randomCounter = 8;
        }

        GameLevelProgress.RandomPermission = true;

        if (randomDirection == "top" && myPosY + 2 <= 25 && myPosX + 1 <= 25 &&
            Map.map[myPosY + 2, myPosX] == 3 &&
            Map.map[myPosY + 2, myPosX + 1] == 3 &&
            Map.map[myPosY + 2, myPosX] == 4 &&
            Map.map[myPosY + 2, myPosX + 1] == 4 &&
            Map.map[myPosY + 2, myPosX] == 11 &&
            Map.map[myPosY + 2, myPosX + 1] == 11
            )
        {
            GameLevelProgress.RandomPermission = false;
        }

        if (randomDirection == "right" && myPosX + 2 <= 25 && myPosY -1 >= 0 &&
            Map.map[myPosY, myPosX + 2] == 3 &&
            Map.map[myPosY -1, myPosX + 2] == 3 &&
            Map.map[myPosY, myPosX + 2] == 4 &&
            Map.map[myPosY - 1, myPosX + 2] == 4 &&
            Map.map[myPosY, myPosX + 2] == 11 &&
            Map.map[myPosY - 1, myPosX + 2] == 11
            )
        {
            GameLevelProgress.RandomPermission = false;
        }
        if (randomDirection == "bot" && myPosY - 2 >= 0 && myPosX + 1 <= 25 &&
            Map.map[myPosY - 2, myPosX] == 3 &&
            Map.map[myPosY - 2, myPosX + 1] == 3 &&
            Map.map[myPosY - 2, myPosX] == 4 &&
            Map.map[myPosY - 2, myPosX + 1] == 4 &&
            Map.map[myPosY - 2, myPosX] == 11 &&
            Map.map[myPosY - 2, myPosX + 1] == 11
            )
        {
            GameLevelProgress.RandomPermission = false;
        }

        if (randomDirection == "left" && myPosX - 2 >= 0 && myPosY - 1 >= 0 &&
            Map.map[myPosY , myPosX - 2] == 3 &&
            Map.map[myPosY - 1, myPosX - 2] == 3 &&
            Map.map[myPosY, myPosX - 2] == 4 &&
            Map.map[myPosY - 1, myPosX - 2] == 4 &&
            Map.map[myPosY, myPosX - 2] == 11 &&
            Map.map[myPosY - 1, myPosX - 2] == 11
            )
        {
            GameLevelProgress.RandomPermission = false;
        }

        if (GameLevelProgress.RandomPermission)
        {
            if (randomDirection == "top")
            {
                AISprite.transform.rotation = Quaternion.Euler(0, 0, 180);
                transform.GetChild(2).transform.rotation = AISprite.transform.rotation;
                // Moving up a row makes the body enter row y+1 at x and x+1; 25 is the highest
                // index checked.
                if (myPosY + 1 <= 25 && myPosX + 1 <= 25)
                {
                    if (Map.map[myPosY + 1, myPosX] == 0 && Map.map[myPosY + 1, myPosX + 1] == 0
                    || Map.map[myPosY + 1, myPosX] == 6 && Map.map[myPosY + 1, myPosX + 1] == 6
                       || Map.map[myPosY + 1, myPosX] == 8 && Map.map[myPosY + 1, myPosX + 1] == 8)
                    {

                        lastPosY = myPosY + 1;

                    }
                }
            }
            if(randomDirection == "right")
            {
                AISprite.transform.rotation = Quaternion.Euler(0, 0, 90);
                transform.GetChild(2).transform.rotation = AISprite.transform.rotation;
                // Moving right enters column x+2 in rows y and y-1, so the anchor moves to x+1.
                if (myPosX + 2 <= 25 && myPosY - 1 >= 0)
                {
                    if (Map.map[myPosY, myPosX + 2] == 0 && Map.map[myPosY - 1, myPosX + 2] == 0
                    || Map.map[myPosY, myPosX + 2] == 6 && Map.map[myPosY - 1, myPosX + 2] == 6
                       || Map.map[myPosY, myPosX + 2] == 8 && Map.map[myPosY - 1, myPosX + 2] == 8)
                    {

                        lastPosX = myPosX + 1;

                    }
                }
            }
            if (randomDirection == "bot")
            {
                AISprite.transform.rotation = Quaternion.Euler(0, 0, 0);
                transform.GetChild(2).transform.rotation = AISprite.transform.rotation;
                // Moving down enters row y-2 at x and x+1, so the anchor moves to y-1.
                if (myPosY - 2 >= 0 && myPosX + 1 <= 25)
                {
                    if (Map.map[myPosY - 2, myPosX] == 0 && Map.map[myPosY - 2, myPosX + 1] == 0
                    || Map.map[myPosY - 2, myPosX] == 6 && Map.map[myPosY - 2, myPosX + 1] == 6 || Map.map[myPosY - 2, myPosX] == 8 && Map.map[myPosY - 2, myPosX + 1] == 8)
                    {

                        lastPosY = myPosY - 1;

                    }
                }
            }
            if (randomDirection == "left")
            {
                AISprite.transform.rotation = Quaternion.Euler(0, 0, 270);
                transform.GetChild(2).transform.rotation = AISprite.transform.rotation;
                // Moving left enters column x-1 in rows y and y-1.
                if (myPosX - 1 >= 0 && myPosY - 1 >= 0)
                {
                    if (Map.map[myPosY, myPosX - 1] == 0 && Map.map[myPosY - 1, myPosX - 1] == 0
                    || Map.map[myPosY, myPosX - 1] == 6 && Map.map[myPosY - 1, myPosX - 1] == 6 || Map.map[myPosY, myPosX - 1] == 8 && Map.map[myPosY - 1, myPosX - 1] == 8)
                    {

                        lastPosX = myPosX - 1;

                    }
                }
            }
            Vector3 movePos = new Vector3(lastPosX * 32, lastPosY * 32, transform.position.z);
            // No new cell means blocked: wait a second in place, then change direction.
            if(myPosX == lastPosX && myPosY == lastPosY)
            {
                StartCoroutine(WaitTillChange(GameLevelProgress.RandomPermission, movePos, myPosX, myPosY));
            }
            else
            {
                StartCoroutine(MoveRandom(GameLevelProgress.RandomPermission, movePos, myPosX, myPosY));
            }
            
        }
        else
        {
            StartCoroutine(WaitTillRandomMove());
        }
    }
    private void ChooseRandomDirection()
    {
        int directionIndex = Random.Range(0, 4);
        if (directionIndex == 0)
        {
            randomDirection = "top";
        }
        if (directionIndex == 1)
        {
            randomDirection = "right";
        }
        if (directionIndex == 2)
        {
            randomDirection = "bot";
        }
        if (directionIndex == 3)
        {
            randomDirection = "left";
        }
        randomCounter = 8;
    }

    /// <summary>
    /// Slides to Move, then swaps the footprint in Map.map from the cell left behind (lastPosX,
    /// lastPosY) to the arrival cell.
    /// </summary>
    IEnumerator MoveRandom(bool permission, Vector3 Move, int lastPosX, int lastPosY)
    {
            while (gameObject.transform.position != Move && permission)
            {
                gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, Move, Time.deltaTime * 4 * speedAI);


                if(SMove.isPlaying == false)
                {
                    SMove.Play();
                }

                yield return true;
            }

        // The new anchor comes from the arrived position, the target from the player's world
        // position.
        startPosX = (int)(gameObject.transform.position.x / 32);
        startPosY = (int)(gameObject.transform.position.y / 32);

        tX = (int)(player.transform.position.x / 32);

        tY = (int)(player.transform.position.y / 32);

        Map.map[lastPosY, lastPosX] = 0;
        Map.map[lastPosY, lastPosX + 1] = 0;
        Map.map[lastPosY - 1, lastPosX] = 0;
        Map.map[lastPosY - 1, lastPosX + 1] = 0;

        Map.map[startPosY, startPosX] = 3;
        Map.map[startPosY - 1, startPosX] = 11;
        Map.map[startPosY, startPosX + 1] = 11;
        Map.map[startPosY - 1, startPosX + 1] = 11;

        randomCounter--;
        changeState++;
        // From 0, the eleventh random step pushes changeState above 10 and hands back to SetWeight
        // while a target state is active; otherwise wandering continues.
        if (AIState == states.targetPlayer && changeState > 10)
        {

            StartCoroutine(SetWeight(startPosX, startPosY, tX, tY));
            changeState = 0;

        }
        else if(AIState == states.targetBase && changeState > 10)
        {
            StartCoroutine(SetWeight(startPosX, startPosY, 8,1));
            changeState = 0;
        }
        else
        {
            RandomMovement();
        }
        SMove.Pause();
    }

    /// <summary>
    /// Same health-to-tint table as Start; health 2 or any other value keeps the current color.
    /// </summary>
    public void ChangeColor()
    {
        if (GetComponent<AITrigger>().health == 5)
        {
            thisColor.color = new Color(0.05f, 1f, 0f);
        }
        if (GetComponent<AITrigger>().health == 3)
        {
            thisColor.color = new Color(1f, 1f, 0.4f);
        }
        if (GetComponent<AITrigger>().health == 4)
        {
            thisColor.color = new Color(0.45f, 0.8f, 0.4f);
        }
        if (GetComponent<AITrigger>().health == 1)
        {
            thisColor.color = new Color(1f, 1f, 1f);
        }
    }
    /// <summary>
    /// One-second pause for a blocked tank before it tries again.
    /// </summary>
    IEnumerator WaitTillChange(bool permission, Vector3 Move, int lastPosX, int lastPosY)
    {
        

        yield return new WaitForSeconds(1f);
        // When the tank sits exactly on Move, MoveRandom runs to its end, including its
        // RandomMovement call, before ChooseRandomDirection executes. That call still sees the
        // blocked direction.
        StartCoroutine(MoveRandom(permission, Move, lastPosX, lastPosY));
        ChooseRandomDirection();
    }

    

    /// <summary>
    /// Only changes direction; the next RandomMovement call uses it.
    /// </summary>
    public void RandWaterMove()
    {
        ChooseRandomDirection();
    }
    /// <summary>
    /// Retries RandomMovement a quarter second later.
    /// </summary>
    IEnumerator WaitTillRandomMove()
    {
        yield return new WaitForSeconds(0.25f);
        RandomMovement();
    }
}
    #endregion
