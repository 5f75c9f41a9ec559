/*
 * Drives the player tank on a 26×26 grid of 32-unit cells. Each frame it reads the joystick, moves
 * the tank along one axis at a time while snapping the other axis back onto the grid, and keeps
 * the static cell coordinates playerX/playerY in step with the world position. The tank covers a
 * 2×2 block, rows playerY-1..playerY and columns playerX..playerX+1, which Update stamps into the
 * shared Map.map as 4 before rebuilding weightMapPlayer, where movement checks read -2 as a wall
 * and -1 as open. Standing on a cell marked 8 in Map.mapFPlayer starts a coroutine chain that
 * slides the tank one to six cells on its own while steering is locked. Fire input arrives through
 * the PlayerInput event, and permissionActions is shared with the death, respawn and spawn code,
 * which toggle it.
 */
using System.Collections;
using UnityEngine;
public class PlayerController : MonoBehaviour
{
    GameObject player;
    public Transform playerSprite;                                  // разворот спрайта игрока
    WeaponController weapon;
    public bool invul;                                    // бессмертность
    /// <summary>
    /// Grid column of the tank's left footprint column; Update keeps it between 0 and 24 so that
    /// column playerX+1 stays inside the map.
    /// </summary>
    public static int playerX;						// координаты карты
    /// <summary>
    /// Grid row of the higher footprint row; Update keeps it between 1 and 25 because the footprint
    /// also uses row playerY-1.
    /// </summary>
    public static int playerY;
    float pV, pH;
    /// <summary>
    /// Static so PlayerTrigger and ReleaseManager can lock and unlock steering; while it is false,
    /// Update skips AxisControl and fire input is ignored unless a slide is running.
    /// </summary>
    public static bool permissionActions;			// разрешение управления
    /// <summary>
    /// Holds -2 for cells whose Map.map value Update treats as solid and -1 for every other cell;
    /// it is rebuilt from Map.map each frame.
    /// </summary>
    public static int[,] weightMapPlayer;
    public static AudioSource playerMoveSound;
    int mapHeight = 26;
    int mapWidth = 26;
    bool playing;
    /// <summary>
    /// True while a CheckMovement/MoveEscalator chain is running; it stops a second chain from
    /// starting and still lets the tank fire.
    /// </summary>
    public bool escalator;
    [SerializeField]
    Joystick joystickController;
    /// <summary>
    /// Cells left in the current slide, set to 1–6 because Random.Range's integer upper bound is
    /// exclusive, and reduced by one per cell moved.
    /// </summary>
    int randomEscalator;
    /// <summary>
    /// Slide direction, read again by every CheckMovement in the chain.
    /// </summary>
    string direction;
    PistoletBonus playerPistolUp;
    KorablikBonus playerKorablikUp;
	/// <summary>
	/// When set, AxisControl ignores every direction and runs its idle branch instead.
	/// </summary>
	public bool freezePlayer;

    /// <summary>
    /// Applies saved bonuses. A stored Pistolet of 1 switches on the pistol bonus. A stored
    /// Korablik of 1 enables child 6's collider, child 7's sprite and invulnerability.
    /// </summary>
    void Awake()
    {
        playerPistolUp = FindObjectOfType<PistoletBonus>();
        playerKorablikUp = transform.GetChild(6).GetComponent<KorablikBonus>();

        if (PlayerPrefs.GetInt("Pistolet") == 1)
        {
            playerPistolUp.pistoleteOn = true;
        }
        if (PlayerPrefs.GetInt("Korablik") == 1)
        {
            playerKorablikUp.korablikOn = true;
            transform.GetChild(6).GetComponent<BoxCollider2D>().enabled = true;
            transform.GetChild(7).GetComponent<SpriteRenderer>().enabled = true;
            invul = true;
        }
        // Allocated here so the grid exists before any Update reads it; Start repeats this setup.
        weightMapPlayer = new int[mapHeight, mapWidth];
        weapon = gameObject.GetComponent<WeaponController>();
        permissionActions = true;
    }

    /// <summary>
    /// Subscribing on enable and unsubscribing on disable means that a deactivated tank, such as
    /// one that has just died, receives no fire input.
    /// </summary>
    void OnEnable()
    {
        PlayerInput.OnPlayerInput += PlayerInputReaction;
    }
    void OnDisable()
    {
        PlayerInput.OnPlayerInput -= PlayerInputReaction;
    }

    void PlayerInputReaction(string inputButton)
    {
        // escalator is checked as well because a slide sets permissionActions to false, yet the
        // tank may still fire during it.
        if (permissionActions || escalator)
        {
            if (inputButton.Equals("Fire1"))
            {
                weapon.Fire();
            }
            if (inputButton.Equals("Fire2"))
            {
                weapon.Fire();
            }                
        }
    }

    /// <summary>
    /// Repeats the bonus and weapon setup from Awake, then derives the starting cell from the
    /// position: a tank at (256, 32) gets playerX 8 and playerY 1.
    /// </summary>
    void Start()
    {
        playerMoveSound = GameObject.FindGameObjectWithTag("PlayerMove").GetComponent<AudioSource>();
        playerPistolUp = FindObjectOfType<PistoletBonus>();
        playerKorablikUp = transform.GetChild(6).GetComponent<KorablikBonus>();

        if (PlayerPrefs.GetInt("Pistolet") == 1)
        {
            playerPistolUp.pistoleteOn = true;
        }
        if (PlayerPrefs.GetInt("Korablik") == 1)
        {
            playerKorablikUp.korablikOn = true;
            transform.GetChild(6).GetComponent<BoxCollider2D>().enabled = true;
            transform.GetChild(7).GetComponent<SpriteRenderer>().enabled = true;
            invul = true;
        }
        weightMapPlayer = new int[mapHeight, mapWidth];
        weapon = this.GetComponent<WeaponController>();
        permissionActions = true;

        player = this.gameObject;
        playerSprite = this.transform.GetChild(0);

        playerX = (int)(player.transform.position.x / 32);
        playerY = (int)(player.transform.position.y / 32);
        // Switches the animator from the level-1 flag to the flag for the saved tank level; for
        // example, playerTankLevel 3 sets isLevel3.
        player.GetComponent<Animator>().SetBool("isLevel1", false);
        string levelAnimation = "isLevel" + GameLevelProgress.playerTankLevel;    
        player.GetComponent<Animator>().SetBool(levelAnimation, true);
        // Replaces any joystick assigned in the inspector with the one tagged Joystick in the
        // scene.
        joystickController = GameObject.FindGameObjectWithTag("Joystick").GetComponent<Joystick>();
    }
    void Update()
    {
        // Nothing moves and the map is not touched while the time scale is 0.
        if (Time.timeScale != 0f)
        {
            if(permissionActions)
            {
                AxisControl();
            }
            // разбивка блоков по координатам
            Map.map[playerY, playerX] = 0;
            // Together with the line above, this clears the old 2×2 footprint first, so that once
            // the coordinates below change, only the new footprint is stamped with 4 at the end.
            Map.map[playerY - 1, playerX] = 0;
            Map.map[playerY, playerX + 1] = 0;
            Map.map[playerY - 1, playerX + 1] = 0;

            //перерасчет координат
            if (playerX < 24)
            {
                // A column is entered once the tank is more than 17 units past the current one. At
                // playerX 5 (x 160), x 178 gives 18, so playerX becomes 6; the cap of 24 keeps
                // playerX+1 in range.
                if (player.transform.position.x - (playerX * 32) > 17)
                {
                    playerX++;
                }
            }
            // Moving back, the column drops once the position is less than 15 units into a lower
            // cell. At playerX 6, x 174 gives (int)(174/32) = 5 and 174 % 32 = 14, so playerX
            // becomes 5; it never goes below 0.
            if ((int)(player.transform.position.x / 32) < playerX && playerX > 0)
            {
                if (player.transform.position.x % 32 < 15)
                {
                    playerX--;
                }
            }
            if (playerY < 25)
            {
                // Rows follow the same 17-unit rule upward, capped at 25, and the 15-unit rule
                // downward, floored at 1 because the footprint also uses row playerY-1.
                if (player.transform.position.y - (playerY * 32) > 17)
                {
                    playerY++;
                }
            }
            if ((int)(player.transform.position.y / 32) < playerY && playerY > 1)
            {
                if (player.transform.position.y % 32 < 15)
                {
                    playerY--;
                }
            }
            // Cells holding 1, 2, 3, 5, 7, 9 or 11 become -2 and all others -1, so the tank's own
            // 4s count as open ground for its movement checks.
            for (int i = 0; i < mapHeight; i++)
            {
                for (int j = 0; j < mapWidth; j++)
                {
                    if (Map.map[i, j] == 1 || Map.map[i, j] == 2 || Map.map[i, j] == 7 || Map.map[i, j] == 5 || Map.map[i, j] == 9 || Map.map[i, j] == 3 || Map.map[i, j] == 11)
                    {
                        weightMapPlayer[i, j] = -2;
                    }
                    else
                    {
                        weightMapPlayer[i, j] = -1;
                    }
                    // A stray 4 is cleared only when both its row differs from playerY and its
                    // column differs from playerX; a 4 sharing either line with the tank is kept.
                    if (Map.map[i, j] == 4 && i != playerY && j != playerX)                         // для очистки ячеек если близко игроку
                    {
                        Map.map[i, j] = 0;
                    }
                }
            }

            // Stamps the footprint at the recalculated coordinates. This runs even while steering
            // is locked, so the map follows a slide.
            Map.map[playerY, playerX] = 4;
            Map.map[playerY - 1, playerX] = 4;
            Map.map[playerY, playerX + 1] = 4;
            Map.map[playerY - 1, playerX + 1] = 4;
        }
    }

    /// <summary>
    /// Picks at most one direction per frame: the axis must pass 0.2 and beat the other axis's
    /// absolute value. So pV 0.5 with pH -0.3 goes up, and pV 0.4 with pH 0.6 goes right. Vertical
    /// moves first snap x to the column and horizontal moves snap y to the row, keeping the tank on
    /// grid lanes.
    /// </summary>
    void AxisControl()
    {
        float pH = joystickController.Horizontal();
        float pV = joystickController.Vertical();

        if (pV > 0.2f && pV > pH && pV > pH * -1 && !freezePlayer)                                // вверх
        {
            MoveLeftUnpress();
            MoveUP();
            joystickController.UpClick();
            // A cell marked 8 in Map.mapFPlayer under the tank picks a slide length of 1 to 6
            // cells in the pressed direction and starts the slide unless one is already running.
            if (Map.mapFPlayer[playerY, playerX] == 8)
            {
                direction = "up";
                randomEscalator = UnityEngine.Random.Range(1, 7);
                if (!escalator)
                {
                    StartCoroutine(CheckMovement());
                }
            }
        }
        else if (pV < -0.2f && pV * -1 > pH && pV * -1 > pH * -1 && !freezePlayer)                  // вниз
        {
            MoveLeftUnpress();
            MoveDown();
            joystickController.DownClick();
            if (Map.mapFPlayer[playerY, playerX] == 8)
            {
                direction = "down";
                randomEscalator = UnityEngine.Random.Range(1, 7);
                if (!escalator)
                {
                    StartCoroutine(CheckMovement());
                }
            }
        }
        else if (pH > 0.2f && pH > pV && pH > pV * -1 && !freezePlayer)                               // вправо
        {
            MoveUPUnpress();
            MoveRight();
            joystickController.RightClick();
            if (Map.mapFPlayer[playerY, playerX] == 8)
            {
                direction = "right";
                randomEscalator = UnityEngine.Random.Range(1, 7);
                if (!escalator)
                {
                    StartCoroutine(CheckMovement());
                }
            }
        }
        else if (pH < -0.2f && pH * -1 > pV && pH * -1 > pV * -1 && !freezePlayer)                  // влево
        {
            MoveUPUnpress();
            MoveLeft();
            joystickController.LeftClick();
            if (Map.mapFPlayer[playerY, playerX] == 8)
            {
                direction = "left";
                randomEscalator = UnityEngine.Random.Range(1, 7);
                if (!escalator)
                {
                    StartCoroutine(CheckMovement());
                }
            }
        }

        // && binds tighter than ||, so this branch runs on idle input or a frozen tank; either way
        // the sound, walk animation and joystick highlight are reset.
        if (pH == 0 && pV == 0 || freezePlayer)              // восстановление анимаций при бездействии
        {
            StopPlaySound();
            gameObject.GetComponent<Animator>().SetBool("isMoving", false);
            joystickController.UnClickAll();
        }
    }

    /// <summary>
    /// Moves one cell of a slide. It needs the two cells just beyond the footprint in the slide
    /// direction to be inside the map and open (-1). It then starts MoveEscalator toward the next
    /// aligned position, locks steering and uses up one cell of randomEscalator. If either check
    /// fails, the chain ends at once and control returns. It relies on playerX/playerY, which
    /// Update keeps recalculating during the slide.
    /// </summary>
    IEnumerator CheckMovement()
    {
        escalator = true;
        if (direction == "up")
        {
            // Up checks row playerY+1 in columns playerX and playerX+1; the target is one cell
            // higher, for example from y 160 to 192.
            if (playerY + 1 <= 25 && playerX + 1 <= 25)
            {
                if (weightMapPlayer[playerY + 1, playerX] == -1 && weightMapPlayer[playerY + 1, playerX + 1] == -1)
                {
                    Vector3 coordDirection = new Vector3(playerX * 32, (playerY + 1) * 32, 0);
                    StartCoroutine(MoveEscalator(coordDirection));
                    permissionActions = false;
                    randomEscalator--;
                }
                else
                {
                    randomEscalator = 0;
                    escalator = false;
                    permissionActions = true;
                }
            }
            else
            {
                randomEscalator = 0;
                escalator = false;
                permissionActions = true;
            }
        }
        if (direction == "down")
        {
            // Down checks row playerY-2, the row under the footprint, which must be 1 or more; the
            // target is one cell lower, at (playerY-1)*32.
            if (playerY - 2 >= 1 && playerX + 1 <= 25)
            {
                if (weightMapPlayer[playerY - 2, playerX] == -1 && weightMapPlayer[playerY - 2, playerX + 1] == -1)
                {
                    Vector3 coordDirection = new Vector3((playerX) * 32, (playerY - 1) * 32, 0);
                    StartCoroutine(MoveEscalator(coordDirection));
                    permissionActions = false;
                    randomEscalator--;
                }
                else
                {
                    randomEscalator = 0;
                    escalator = false;
                    permissionActions = true;
                }
            }
            else
            {
                randomEscalator = 0;
                escalator = false;
                permissionActions = true;
            }
        }
        if (direction == "right")
        {
            // Right checks column playerX+2 in both footprint rows, and that column must not
            // exceed 25.
            if (playerY - 1 >= 1 && playerX + 2 <= 25)
            {
                if (weightMapPlayer[playerY, playerX + 2] == -1 && weightMapPlayer[playerY - 1, playerX + 2] == -1)
                {
                    Vector3 coordDirection = new Vector3((playerX + 1) * 32, playerY * 32, 0);
                    StartCoroutine(MoveEscalator(coordDirection));
                    permissionActions = false;
                    randomEscalator--;
                }
                else
                {
                    randomEscalator = 0;
                    escalator = false;
                    permissionActions = true;
                }
            }
            else
            {
                randomEscalator = 0;
                escalator = false;
                permissionActions = true;
            }
        }
        if (direction == "left")
        {
            // Left checks column playerX-1 in both footprint rows.
            if (playerX - 1 >= 0 && playerY - 1 >= 1)
            {
                if (weightMapPlayer[playerY, playerX - 1] == -1 && weightMapPlayer[playerY - 1, playerX - 1] == -1)
                {
                    Vector3 coordDirection = new Vector3((playerX - 1) * 32, playerY * 32, 0);
                    StartCoroutine(MoveEscalator(coordDirection));
                    permissionActions = false;
                    randomEscalator--;
                }
                else
                {
                    randomEscalator = 0;
                    escalator = false;
                    permissionActions = true;
                }
            }
            else
            {
                randomEscalator = 0;
                escalator = false;
                permissionActions = true;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Slides at 128 units per second (four cells) until exactly on the target, which
    /// Vector3.MoveTowards reaches without overshooting. After one more frame it chains another
    /// CheckMovement while cells remain. With randomEscalator 3 the chain runs 3→2→1→0 over three
    /// cells, then unlocks steering.
    /// </summary>
    IEnumerator MoveEscalator(Vector3 coordDirection)
    {
        while (player.transform.position != coordDirection)
        {
                player.transform.position = Vector3.MoveTowards(player.transform.position, coordDirection, Time.deltaTime * 4 * 32);
            yield return true;
        }
        yield return null;
        if (randomEscalator > 0)
        {
            StartCoroutine(CheckMovement());
        }
        else
        {
            escalator = false;
            permissionActions = true;
        }
    }

    /// <summary>
    /// Faces the sprite up and moves if the row above the footprint is in range and not a wall.
    /// When blocked, it keeps moving only while y is below playerY*32, so a tank already past a
    /// cell edge finishes onto the grid line; for example, at playerY 6 and y 178 it continues to
    /// 192.
    /// </summary>
    public void MoveUP()
    {
        playerSprite.transform.rotation = Quaternion.Euler(0, 0, 0);

        if (playerY < 25 && weightMapPlayer[playerY + 1, playerX + 1] != -2 && weightMapPlayer[playerY + 1, playerX] != -2)         // проверяем дальше ли поля/упираемся ли в стену
        {
            MoveUPForCode();
        }
        else
        {
            if ((playerY * 32) > gameObject.transform.position.y)                           // пока не отъедем
            {
                MoveUPForCode();
            }
        }
    }
    /// <summary>
    /// Snaps x to the column before each step so vertical movement stays in its lane; the step is
    /// 128 units per second times deltaTime.
    /// </summary>
    private void MoveUPForCode()
    {
        MoveRightUnpress();
        player.transform.Translate(Vector3.up * Time.deltaTime * 32 * 4);
        playSoundMove();
        gameObject.GetComponent<Animator>().SetBool("isMoving", true);
    }

    /// <summary>
    /// An off-grid y is snapped to playerY*32 (for example, y 170 with playerY 5 goes back to 160),
    /// and the walk sound and animation stop.
    /// </summary>
    public void MoveUPUnpress()
    {
        if (player.transform.position.y % 32 != 0)
        {
            player.transform.position = new Vector3(player.transform.position.x, playerY * 32, 0);
            StopPlaySound();
            gameObject.GetComponent<Animator>().SetBool("isMoving", false);
        }           // добиваем если ушли криво
    }

    /// <summary>
    /// Faces right (270°) and checks column playerX+2 in both rows, capped at playerX 24; when
    /// blocked, it keeps moving only until x reaches playerX*32.
    /// </summary>
    public void MoveRight()
    {
        playerSprite.transform.rotation = Quaternion.Euler(0, 0, 270);

        if (playerX < 24 && weightMapPlayer[playerY, playerX + 2] != -2 && weightMapPlayer[playerY - 1, playerX + 2] != -2)        // проверяем дальше ли поля/упираемся ли в стену
        {
            MoveRightForCode();
        }
        else
        {
            if ((playerX * 32) > gameObject.transform.position.x)                            // пока не отъедем
            {
                MoveRightForCode();
            }
        }
    }
    private void MoveRightForCode()
    {
        MoveUPUnpress();
        player.transform.Translate(Vector3.right * Time.deltaTime * 32 * 4);
        playSoundMove();
        gameObject.GetComponent<Animator>().SetBool("isMoving", true);
    }
    public void MoveRightUnpress()						    // добиваем если ушли криво
    {
        if (player.transform.position.x % 32 != 0)
        {
            player.transform.position = new Vector3(playerX * 32, player.transform.position.y, 0);
            StopPlaySound();
            gameObject.GetComponent<Animator>().SetBool("isMoving", false);
        }
    }

    /// <summary>
    /// Faces down and checks row playerY-2 under the footprint, requiring playerY above 1; when
    /// blocked, it keeps moving only while y is above playerY*32.
    /// </summary>
    public void MoveDown()
    {
        playerSprite.transform.rotation = Quaternion.Euler(0, 0, 180);

        if (playerY > 1 && weightMapPlayer[playerY - 2, playerX] != -2 && weightMapPlayer[playerY - 2, playerX + 1] != -2)        // проверяем дальше ли поля/упираемся ли в стену                                           
        {
            MoveDownForCode();
        }
        else
        {
            if ((playerY * 32) < gameObject.transform.position.y)                           // пока не отъедем
            {
                MoveDownForCode();
            }
        }
    }
    private void MoveDownForCode()
    {
        MoveRightUnpress();
        player.transform.Translate(-Vector3.up * Time.deltaTime * 32 * 4);
        playSoundMove();
        gameObject.GetComponent<Animator>().SetBool("isMoving", true);
    }
    public void MoveDownUnpress()                               // добиваем если ушли криво
		{
        if (player.transform.position.y % 32 != 0)
        {
            player.transform.position = new Vector3(player.transform.position.x, playerY * 32, 0);
            StopPlaySound();
            gameObject.GetComponent<Animator>().SetBool("isMoving", false);
        }
    }

    /// <summary>
    /// Faces left and checks column playerX-1 in both rows; when blocked, it moves only while x is
    /// still past playerX*32.
    /// </summary>
    public void MoveLeft()
    {
        playerSprite.transform.rotation = Quaternion.Euler(0, 0, 90);

        if (playerX > 0 && weightMapPlayer[playerY, playerX - 1] != -2 && weightMapPlayer[playerY - 1, playerX - 1] != -2)        // проверяем дальше ли поля/упираемся ли в стену
        {
            MoveLeftForCode();
        }
        else
        {
            if ((playerX * 32) < gameObject.transform.position.x)                           // пока не отъедем
            {
                MoveLeftForCode();
            }
        }
    }
    private void MoveLeftForCode()
    {
        // Snaps y to the row first, through MoveDownUnpress, which applies the same snap as
        // MoveUPUnpress.
        MoveDownUnpress();
        player.transform.Translate(-Vector3.right * Time.deltaTime * 32 * 4);
        playSoundMove();
        gameObject.GetComponent<Animator>().SetBool("isMoving", true);
    }
    /// <summary>
    /// Unlike the other snaps, this one leaves x alone while playerX is 0.
    /// </summary>
    public void MoveLeftUnpress()                               // добиваем если ушли криво
    {
        if (player.transform.position.x % 32 != 0 && playerX != 0)
        {
            player.transform.position = new Vector3(playerX * 32, player.transform.position.y, 0);
            StopPlaySound();
            gameObject.GetComponent<Animator>().SetBool("isMoving", false);
        }
    }

    /// <summary>
    /// The playing flag makes Play run once per stretch of movement rather than every frame, and
    /// StopPlaySound pauses only when the sound is on.
    /// </summary>
    void playSoundMove()
    {
        if (!playing)
        {
            playerMoveSound.Play();
            playing = true;
        }
    }

    public void StopPlaySound()
    {
        if (playing)
        {
            playing = false;
            playerMoveSound.Pause();
        }
    }
}
