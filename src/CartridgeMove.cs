/*
 * Runs a carousel of five cartridges, each a top object and a matching bottom object, showing
 * three at a time. The arrow handlers move the shared index `currCartridge` within 1..3 and pass
 * it to both arrow animators. Every frame, `Update` slides all ten RectTransforms toward the slots
 * for that index. Cartridge `currCartridge` takes the left slot (x -570), the next one takes the
 * centre (0), and the one after takes the right (570). Cartridges before the window park at x
 * -1500 and those after it at x 1500.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CartridgeMove : MonoBehaviour
{

    /// <summary>
    /// Top row of cartridges, first to fifth. Each one must carry a RectTransform, because `Update`
    /// fetches one from every object on every frame.
    /// </summary>
    public GameObject frstC;
    public GameObject scndC;
    public GameObject thrdC;
    public GameObject frthC;
    public GameObject ffthC;
    /// <summary>
    /// Bottom row, paired with the top row by position. These use the same x slots as the top row,
    /// but at y -400 instead of 161.
    /// </summary>
    public GameObject frstCR;
    public GameObject scndCR;
    public GameObject thrdCR;
    public GameObject frthCR;
    public GameObject ffthCR;
    /// <summary>
    /// Both animators get the integer parameter "currCart" each time the index changes, so their
    /// states can follow which end of the range has been reached.
    /// </summary>
    public Animator rightArrow;
    public Animator leftArrow;
    /// <summary>
    /// Largest distance in local units that a cartridge may move per second. At 1000, a move from
    /// the centre (0) to the left slot (-570) takes about 0.57 s, or about 16.7 units per frame at
    /// 60 fps.
    /// </summary>
    public int CartridgeSpeed = 1000;

    /// <summary>
    /// Static, so one value is shared by every instance and kept across scene loads. The arrow
    /// handlers keep it in 1..3. A value outside that range matches no case in `Update`, so nothing
    /// moves.
    /// </summary>
    public static int currCartridge = 1;

    /// <summary>
    /// Steps the window one cartridge to the left, stopping at 1. The animators are updated only
    /// when the index actually changes.
    /// </summary>
    public void LArrowClicked()
    {
         if (currCartridge > 1)
        {
            currCartridge--;
            leftArrow.SetInteger("currCart", currCartridge);
            rightArrow.SetInteger("currCart", currCartridge);
        }
    }
    /// <summary>
    /// Upper bound is 3 because the window shows three cartridges: at index 3 it covers cartridges
    /// 3, 4 and 5, the last of the five.
    /// </summary>
    public void RArrowClicked()
    {

        if (currCartridge < 3)
        {
            currCartridge++;
            leftArrow.SetInteger("currCart", currCartridge);
            rightArrow.SetInteger("currCart", currCartridge);
        }

    }
    /// <summary>
    /// Moves toward the targets instead of jumping to them, so an arrow click produces a slide over
    /// several frames. Because the targets are recomputed every frame, clicking again during a
    /// slide simply redirects every cartridge toward its new slot.
    /// </summary>
    void Update()
    {
        switch (currCartridge)
        {
            // Window starts at cartridge 1, so cartridges 1, 2 and 3 fill the left, centre and
            // right slots, and cartridges 4 and 5 wait off-screen to the right.
            case 1:
                {
                    frstC.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(frstC.GetComponent<RectTransform>().localPosition, new Vector2(-570, 161), CartridgeSpeed * Time.deltaTime);
                    scndC.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(scndC.GetComponent<RectTransform>().localPosition, new Vector2(0, 161), CartridgeSpeed * Time.deltaTime);
                    thrdC.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(thrdC.GetComponent<RectTransform>().localPosition, new Vector2(570, 161), CartridgeSpeed * Time.deltaTime);
                    frthC.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(frthC.GetComponent<RectTransform>().localPosition, new Vector2(1500, 161), CartridgeSpeed * Time.deltaTime);
                    ffthC.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(ffthC.GetComponent<RectTransform>().localPosition, new Vector2(1500, 161), CartridgeSpeed * Time.deltaTime);

                    // The bottom row mirrors the top row's x targets, so each pair moves together.
                    frstCR.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(frstCR.GetComponent<RectTransform>().localPosition, new Vector2(-570, -400), CartridgeSpeed * Time.deltaTime);
                    scndCR.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(scndCR.GetComponent<RectTransform>().localPosition, new Vector2(0, -400), CartridgeSpeed * Time.deltaTime);
                    thrdCR.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(thrdCR.GetComponent<RectTransform>().localPosition, new Vector2(570, -400), CartridgeSpeed * Time.deltaTime);
                    frthCR.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(frthCR.GetComponent<RectTransform>().localPosition, new Vector2(1500, -400), CartridgeSpeed * Time.deltaTime);
                    ffthCR.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(ffthCR.GetComponent<RectTransform>().localPosition, new Vector2(1500, -400), CartridgeSpeed * Time.deltaTime);
                    break;
                }
            // Window starts at cartridge 2. Cartridge 1 leaves to the left (-1500) while cartridge
            // 4 enters the right slot, and only cartridge 5 remains parked on the right.
            case 2:
                {
                    frstC.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(frstC.GetComponent<RectTransform>().localPosition, new Vector2(-1500, 161), CartridgeSpeed * Time.deltaTime);
                    scndC.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(scndC.GetComponent<RectTransform>().localPosition, new Vector2(-570, 161), CartridgeSpeed * Time.deltaTime);
                    thrdC.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(thrdC.GetComponent<RectTransform>().localPosition, new Vector2(0, 161), CartridgeSpeed * Time.deltaTime);
                    frthC.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(frthC.GetComponent<RectTransform>().localPosition, new Vector2(570, 161), CartridgeSpeed * Time.deltaTime);
                    ffthC.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(ffthC.GetComponent<RectTransform>().localPosition, new Vector2(1500, 161), CartridgeSpeed * Time.deltaTime);

                    frstCR.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(frstCR.GetComponent<RectTransform>().localPosition, new Vector2(-1500, -400), CartridgeSpeed * Time.deltaTime);
                    scndCR.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(scndCR.GetComponent<RectTransform>().localPosition, new Vector2(-570, -400), CartridgeSpeed * Time.deltaTime);
                    thrdCR.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(thrdCR.GetComponent<RectTransform>().localPosition, new Vector2(0, -400), CartridgeSpeed * Time.deltaTime);
                    frthCR.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(frthCR.GetComponent<RectTransform>().localPosition, new Vector2(570, -400), CartridgeSpeed * Time.deltaTime);
                    ffthCR.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(ffthCR.GetComponent<RectTransform>().localPosition, new Vector2(1500, -400), CartridgeSpeed * Time.deltaTime);
                    break;
                }
            // Window starts at cartridge 3. Cartridges 1 and 2 are both parked at -1500, and
            // cartridges 3, 4 and 5 fill the three slots.
            case 3:
                {
                    frstC.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(frstC.GetComponent<RectTransform>().localPosition, new Vector2(-1500, 161), CartridgeSpeed * Time.deltaTime);
                    scndC.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(scndC.GetComponent<RectTransform>().localPosition, new Vector2(-1500, 161), CartridgeSpeed * Time.deltaTime);
                    thrdC.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(thrdC.GetComponent<RectTransform>().localPosition, new Vector2(-570, 161), CartridgeSpeed * Time.deltaTime);
                    frthC.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(frthC.GetComponent<RectTransform>().localPosition, new Vector2(0, 161), CartridgeSpeed * Time.deltaTime);
                    ffthC.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(ffthC.GetComponent<RectTransform>().localPosition, new Vector2(570, 161), CartridgeSpeed * Time.deltaTime);

                    frstCR.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(frstCR.GetComponent<RectTransform>().localPosition, new Vector2(-1500, -400), CartridgeSpeed * Time.deltaTime);
                    scndCR.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(scndCR.GetComponent<RectTransform>().localPosition, new Vector2(-1500, -400), CartridgeSpeed * Time.deltaTime);
                    thrdCR.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(thrdCR.GetComponent<RectTransform>().localPosition, new Vector2(-570, -400), CartridgeSpeed * Time.deltaTime);
                    frthCR.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(frthCR.GetComponent<RectTransform>().localPosition, new Vector2(0, -400), CartridgeSpeed * Time.deltaTime);
                    ffthCR.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(ffthCR.GetComponent<RectTransform>().localPosition, new Vector2(570, -400), CartridgeSpeed * Time.deltaTime);
                    break;
                }
        }
    }
}
