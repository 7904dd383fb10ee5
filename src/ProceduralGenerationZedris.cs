/*
 * Fills one screen-wide grid with obstacle blocks and carves a random path through it. Two of
 * these components take turns to form an endless scrolling course. Start lays out this block and
 * its partner side by side. Whenever a block scrolls off to the left, Update moves it past its
 * partner, swaps entry and exit rows with the partner and regenerates it. Once the shared length
 * counter runs out, the next block to regenerate turns its path's entry cell into the finish
 * trigger.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ProceduralGenerationZedris : MonoBehaviour
{

    /// <summary>
    /// When true, the next generation turns the entry cell into the finish trigger instead of
    /// clearing it.
    /// </summary>
    public bool finish = false;
    /// <summary>
    /// The partner block; the two pass entry and exit rows to each other so their paths join.
    /// </summary>
    public ProceduralGenerationZedris other;
    public GameObject Block;
    public Sprite finishSprite;
    Rigidbody2D rb2d;
    public block currentBlock;

    /// <summary>
    /// Column and row counters for the layout, both counted from 1.
    /// </summary>
    byte i = 1, j = 1;
    /// <summary>
    /// Row where the path enters, at column 1.
    /// </summary>
    public byte SY = 2;
    /// <summary>
    /// Row where the path leaves, set when the walk reaches the exit column.
    /// </summary>
    public byte EY = 2;

    bool pause {
        get
        {
            return !Task.inGame;
        }
        set
        {
            if (value) Task.instance.ChangeTask(tag, true);
        }
    }

    /// <summary>
    /// Next layout position in local units: columns run from -0.92 to the right and rows from 0.52
    /// downward.
    /// </summary>
    float X = -0.92f, Y = 0.52f;

    List<block> blockList = new List<block>();

    public void Start()
    {
        finish = false;
        rb2d = GetComponent<Rigidbody2D>();

        transform.localPosition = new Vector2(0, 0);
        SY = 2;
        EY = 2;

        ReGenerateObstacles(true);
        // The partner enters on the row where this block's path ended.
        other.SY = EY;
        other.finish = false;
        other.ReGenerateObstacles(false);
        // The partner sits 1.92 to the right, one block width, so the two tile the view.
        other.gameObject.transform.localPosition = new Vector2(1.92f, 0);
    }
    public void ReGenerateObstacles(bool first = false)
    {

        // Earlier cells are destroyed first, so each call rebuilds the whole grid.
        blockList.ForEach(A => Destroy(A.blockObj));
        blockList.Clear();

        i = 1;
        j = 1;
        X = -0.92f;
        Y = 0.52f;

        // Places cells 0.08 apart from the top-left corner, left to right and then down, so
        // positionX counts columns and positionY counts rows downward; the edge checks below treat
        // columns 1 to 24 and rows 1 to 14 as the grid.
        while (X <= 0.92f && Y >= -0.52f)
        {
            GameObject currentBlock = Instantiate(Block, Vector3.zero, transform.rotation);
            blockList.Add(new block(i, j, currentBlock));
            currentBlock.transform.parent = gameObject.transform;
            currentBlock.transform.localPosition = new Vector3(X, Y, -0.1f);
            currentBlock.transform.localScale = new Vector3(1f, 1f, 1f);
            X = X + 0.08f;
            i++;
            if (X >= 0.92f)
            {
                j++;
                X = -0.92f;
                Y = Y - 0.08f;
                i = 1;
            }
        }


        byte rand = Convert.ToByte(UnityEngine.Random.Range(1f, 10f));
        // Fallbacks in case no cell matches; the loop below replaces them with the entry cell (1,
        // SY) and the exit-column cell (24, EY).
        block StartBlock = blockList.First();
        block finishBlock = blockList.Last();

        // A first block always enters on row 7, inside the band that the opening funnel below
        // clears.
        if (first)
            SY = 7;


        foreach (block A in blockList)
        {
            if (A.positionY == SY && A.positionX == 1)
            {

                // On a finish block, the entry cell gets the finish sprite, and both it and its
                // child collider become triggers, so the ship fires OnTriggerEnter2D instead of
                // crashing.
                if (finish)
                {
                    A.blockObj.name = "Finish";
                    A.blockObj.GetComponent<SpriteRenderer>().sprite = finishSprite;
                    A.blockObj.GetComponent<BoxCollider2D>().isTrigger = true;
                    A.blockObj.transform.GetChild(0).GetComponent<BoxCollider2D>().isTrigger = true;
                }
                else
                    A.blockObj.SetActive(false);
            }
            if (A.positionY == SY && A.positionX == 1)
            {
                StartBlock = A;
            }
            else if (A.positionY == EY && A.positionX == 24)
            {
                finishBlock = A;
            }
        }
        // On a first block, four overlapping rectangles are cleared, narrowing from rows 2–13 at
        // columns 2–4 to rows 7–8 at columns 13–16, which gives the ship an open start.
        foreach (block A in blockList)
        {
            if (
                ((A.positionY > 1 && A.positionY < 14) && (A.positionX > 1 && A.positionX < 5))
                &&
                first
                )
            {
                A.blockObj.SetActive(false);
            }

            if (((A.positionY > 3 && A.positionY < 12) && (A.positionX > 4 && A.positionX < 9))
                && first
                )
            {
                A.blockObj.SetActive(false);
            }

            if (((A.positionY > 5 && A.positionY < 10) && (A.positionX > 8 && A.positionX < 13))
                && first
                )
            {
                A.blockObj.SetActive(false);
            }

            if (((A.positionY > 6 && A.positionY < 9) && (A.positionX > 12 && A.positionX < 17))
                && first
                )
            {
                // Cells are visited in row order, so the walk starts from the last match, (16, 8),
                // at the mouth of the funnel.
                StartBlock = A;
                A.blockObj.SetActive(false);
            }
        } 

        int I = 0;
        // Random walk: each step moves right, to the next row or to the previous row, and clears
        // the cell it lands on, then widens the corridor by clearing the two neighbours across its
        // direction of travel.
        while (true)
        {
            I++;
            // Convert.ToByte rounds to the nearest whole number, so 1 to 3 covers [1, 3.5), about
            // 21% of draws (a step right); 4 to 8 covers [3.5, 8.5), about 42% (the next row); and
            // 9 to 13 covers the remaining 37% (the previous row).
            rand = Convert.ToByte(UnityEngine.Random.Range(1f, 13f));

            if (rand >= 1 && rand <= 3)
            {
                // The walk never moves right past column 24, and the cells above and below are
                // cleared only when they are not row 1 or row 14, so those outer rows stay as
                // walls.
                if (StartBlock.positionX + 1 != 25)
                {
                    foreach (block A in blockList)
                    {
                        if (A.positionX == StartBlock.positionX + 1 && A.positionY == StartBlock.positionY)
                        {
                            if (finish)
                            {
                                if (A.positionX == finishBlock.positionX)
                                {
                                    StartBlock = A;
                                    StartBlock.blockObj.SetActive(false);
                                    break;
                                }
                            }
                            StartBlock = A;
                            StartBlock.blockObj.SetActive(false);
                            break;
                        }
                    }
                    if (StartBlock.positionY + 1 != 14)
                    {
                        foreach (block A in blockList)
                        {
                            if (A.positionX == StartBlock.positionX && A.positionY == StartBlock.positionY + 1)
                            {
                                A.blockObj.SetActive(false);
                                break;
                            }
                        }
                    }
                    if (StartBlock.positionY - 1 != 1)
                    {
                        foreach (block A in blockList)
                        {
                            if (A.positionX == StartBlock.positionX && A.positionY == StartBlock.positionY - 1)
                            {
                                A.blockObj.SetActive(false);
                                break;
                            }
                        }
                    }
                }

            }
            else if (rand >= 4 && rand <= 8)
            {
                // A step to another row is refused when it would land on row 14 or row 1, so the
                // walk stays within rows 2 to 13.
                if (StartBlock.positionY + 1 != 14)
                {
                    foreach (block A in blockList)
                    {
                        if (A.positionX == StartBlock.positionX && A.positionY == StartBlock.positionY + 1)
                        {
                            StartBlock = A;
                            // A walk that comes back onto the finish leaves it in place.
                            if (StartBlock.blockObj.name != "Finish") StartBlock.blockObj.SetActive(false);
                            break;
                        }
                    }
                    if (StartBlock.positionX + 1 != 25)
                    {
                        foreach (block A in blockList)
                        {
                            if (A.positionX == StartBlock.positionX + 1 && A.positionY == StartBlock.positionY)
                            {
                                A.blockObj.SetActive(false);
                                break;
                            }
                        }
                    }
                    // Side clearing never opens a neighbour in column 1.
                    if (StartBlock.positionX - 1 != 1)
                    {
                        foreach (block A in blockList)
                        {
                            if (A.positionX == StartBlock.positionX - 1 && A.positionY == StartBlock.positionY)
                            {
                                A.blockObj.SetActive(false);
                                break;
                            }
                        }
                    }
                }

            }
            else if (rand >= 9 && rand <= 13)
            {
                if (StartBlock.positionY - 1 != 1)
                {
                    foreach (block A in blockList)
                    {
                        if (A.positionX == StartBlock.positionX && A.positionY == StartBlock.positionY - 1)
                        {
                            StartBlock = A;
                            // A walk that comes back onto the finish leaves it in place.
                            if (StartBlock.blockObj.name != "Finish") StartBlock.blockObj.SetActive(false);
                            break;
                        }
                    }
                    if (StartBlock.positionX + 1 != 25)
                    {
                        foreach (block A in blockList)
                        {
                            if (A.positionX == StartBlock.positionX + 1 && A.positionY == StartBlock.positionY)
                            {
                                A.blockObj.SetActive(false);
                                break;
                            }
                        }
                    }
                    if (StartBlock.positionX - 1 != 1)
                    {
                        foreach (block A in blockList)
                        {
                            if (A.positionX == StartBlock.positionX - 1 && A.positionY == StartBlock.positionY)
                            {
                                A.blockObj.SetActive(false);
                                break;
                            }
                        }
                    }
                }
            }
            // Only the column of finishBlock matters here: the walk stops on reaching it, and the
            // row it has reached becomes the exit row that the partner enters on.
            if (StartBlock.positionX >= finishBlock.positionX)
            {
                EY = StartBlock.positionY;
                break;
            }

        }
        // Cleared cells are destroyed, but their entries stay in blockList until the next call
        // empties it.
        blockList.Where(A => A.blockObj.activeInHierarchy == false).ToList().ForEach(A => Destroy(A.blockObj));

    }

    /// <summary>
    /// While play runs, the block moves left at the shared scroll speed. At -1.92 it jumps 3.84 to
    /// the right and lands at 1.92, just past a partner at 0, then regenerates.
    /// </summary>
    void Update()
    {
        if (!PlayerControllerZedris.pause)
        {
            rb2d.velocity = new Vector2(PlayerControllerZedris.scrollSpeed, 0);
            if (transform.localPosition.x <= -1.92f)
            {
                transform.localPosition = new Vector2(transform.localPosition.x + 3.84f, 0);
                // The new block enters on the row where its partner's path ended, so the corridor
                // continues across the seam.
                SY = other.EY;
                other.SY = EY;
                PlayerControllerZedris.length--;
                // The block regenerating when the counter reaches zero gets the finish, unless the
                // partner already has it; starting from length 5, the finish appears on the fifth
                // wrap of either block.
                if (PlayerControllerZedris.length <= 0 && other.finish == false)
                {
                    finish = true;
                }
                ReGenerateObstacles();

            }
        }
        else
        {
            rb2d.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// One grid cell: its column and row, counted from 1, and the block object placed there.
    /// </summary>
    public struct block
    {
        public byte positionX;
        public byte positionY;
        public GameObject blockObj;

        public block(byte X, byte Y, GameObject obj)
        {
            positionX = X;
            positionY = Y;
            blockObj = obj;
        }
    }
}
