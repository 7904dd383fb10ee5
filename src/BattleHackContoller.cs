/*
 * Runs a battleship-style minigame on two 10x10 grids of spawned tiles. The player first places a
 * fleet by clicking their own grid, then fires at the enemy grid, against either a computer
 * opponent or another player through a Google Play Games real-time room. Each cell's state is a
 * string on a Tile ("tile", "ship", "dship" for a hit ship cell, "dtile" for a miss), and the game
 * rules test these strings through GetNearTiles neighbourhood queries. In single player, each
 * accepted placement click also grows a hidden enemy ship in step. In multiplayer, shots and
 * results travel as 15-byte messages written by SendData and read by onDataReceived. Clear, which
 * OnEnable calls, must build the tile lists before any click is handled.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

public class BattleHackContoller : MonoBehaviour {

    /// <summary>
    /// Spacing between tile centres in the grid's local units; Spawn uses it to centre the grid on
    /// its parent.
    /// </summary>
    private float tileWidth = 0.08f;
    private float tileHeigth = 0.08f;
    private int Width = 10;
    private int Heigth = 10;
    /// <summary>
    /// Ship lengths in placement order, indexed by currentsequence; their sum of 20 is the hit
    /// count that wins a multiplayer game.
    /// </summary>
    private int[] ships = { 4, 3, 3, 2, 2, 2, 1, 1, 1, 1 };
    /// <summary>
    /// Cells of the enemy ship currently being grown in single player, cleared whenever the player
    /// starts a new ship.
    /// </summary>
    private List<Tile> LastTile = new List<Tile>();
    /// <summary>
    /// Player cells hit by the computer whose ship is not yet sunk; while any exist, AITurn shoots
    /// next to them instead of at random.
    /// </summary>
    private List<Tile> DestroyedTiles = new List<Tile>();

    public static BattleHackContoller instance;

    public Color green;
    public Color red;

    public GameObject BattleHackUI;

    public Image progressBar;

    public Text turnText;

    public GameObject levelList;
    public GameObject Grid;
    public GameObject GridEnemy;
    public GameObject tilePref;

    public Button SinglePButton;
    public Button MultiPButton;
    public Button WaitingButton;

    public Dropdown FriendList;

    private Animator turnTextAnim;

    private List<Tile> Tiles;
    private List<Tile> EnemyTiles;

    [HideInInspector]
    public bool isMultiplayer;
    /// <summary>
    /// Whose shot it is in multiplayer; it is flipped by misses in onDataReceived and by the timer
    /// in FixedUpdate.
    /// </summary>
    private bool CurrentTurn;
    /// <summary>
    /// currentsequence indexes ships for the ship being placed, and currentspawn counts its cells
    /// already placed.
    /// </summary>
    private int currentsequence;
    private int currentspawn;
    /// <summary>
    /// ingame turns true once all ships are placed, switching TileClick from placement to shooting.
    /// </summary>
    private bool ingame;
    private bool timer;
    /// <summary>
    /// Sequence number of the enemy ship being grown; it is incremented before each new enemy ship,
    /// so enemy ships are numbered from 1.
    /// </summary>
    private int currentsequenceEN;
    /// <summary>
    /// Set while EndGame runs, so that shots are ignored during the closing message.
    /// </summary>
    private bool end;
    private Room room;

    /// <summary>
    /// Reading gives the inverse of Task.inGame; assigning true hands control back through
    /// Task.ChangeTask, and assigning false does nothing.
    /// </summary>
    private bool pause
    {
        get
        {
            return !Task.inGame;
        }
        set
        {
            if (value == true)
            {
                Task.instance.ChangeTask(this.gameObject.tag, true);
            }
        }
    }

    /// <summary>
    /// Centres column i and row j on the parent. With Width 10, i = 0 gives x = -0.08 * 4.5 = -0.36
    /// and i = 9 gives 0.36; row 0 is on top at y = 0.36. The z of -0.1 places tiles just in front
    /// of the grid.
    /// </summary>
    private GameObject Spawn(int i, int j, Transform parent)
    {
        float x = -(tileWidth * ((Width - 1f) / 2f)) + tileWidth * i;
        float y = tileHeigth * ((Heigth - 1f) / 2f) - tileHeigth * j;
        GameObject TILE = Instantiate(tilePref, parent, false);
        TILE.transform.localPosition = new Vector3(x, y, -0.1f);
        return TILE;
    }

    /// <summary>
    /// Bools take one byte and ints four, which gives offsets 0, 1, 2, 6, 10 and 11 and a 15-byte
    /// message. onDataReceived reads the same offsets, so both must change together.
    /// </summary>
    private void SendData(bool ToDestroy, bool isDestroyed, int i, int j, bool FullDestroy, int seqnum)
    {
        List<byte> buffer = new List<byte>();
        buffer.AddRange(BitConverter.GetBytes(ToDestroy));
        buffer.AddRange(BitConverter.GetBytes(isDestroyed));
        buffer.AddRange(BitConverter.GetBytes(i));
        buffer.AddRange(BitConverter.GetBytes(j));
        buffer.AddRange(BitConverter.GetBytes(FullDestroy));
        buffer.AddRange(BitConverter.GetBytes(seqnum));
        room.SendMessageToAll(buffer.ToArray());
    }

    private void Start()
    {
        instance = this;
        // Quick match shows the waiting button until the room callback reports whether this side
        // moves first, which then starts multiplayer and the turn timer.
        MultiPButton.onClick.AddListener(() =>
        {
            WaitingButton.gameObject.SetActive(true);
            room = PlayGamesPlatform.Instance.RealTime.CreateQuickGame(first =>
            {
                WaitingButton.gameObject.SetActive(false);
                isMultiplayer = timer = true;
                CurrentTurn = first;
                ShowText(first ? turntxt.YourTurn : turntxt.EnemyTurn);
            }, onDataReceived);
        });
        // The waiting button doubles as cancel, leaving any room being created.
        WaitingButton.onClick.AddListener(() =>
        {
            if (room != null)
            {
                room.LeaveRoom();
            }
            WaitingButton.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Resets a round. Old tile GameObjects are destroyed before the lists are rebuilt. Spawn takes
    /// (j, i), so a Tile's i is its column and its j is its row, and both lists are row-major
    /// (index = row * 10 + column).
    /// </summary>
    public void Clear()
    {
        isMultiplayer = false;
        currentsequence = 0;
        currentspawn = 0;
        ingame = false;
        timer = false;
        progressBar.fillAmount = 1f;
        DestroyedTiles.Clear();
        ShowText(turntxt.Setships);
        if (Tiles != null && EnemyTiles != null)
        {
            Tiles.ForEach(A => Destroy(A.tile));
            EnemyTiles.ForEach(A => Destroy(A.tile));
            Tiles.Clear();
            EnemyTiles.Clear();
        }
        Tiles = new List<Tile>();
        EnemyTiles = new List<Tile>();

        for (int i = 0; i < Heigth; i++)
        {
            for (int j = 0; j < Width; j++)
            {
                Tiles.Add(new Tile(Spawn(j, i, Grid.transform), j, i));
            }
        }

        for (int i = 0; i < Heigth; i++)
        {
            for (int j = 0; j < Width; j++)
            {
                EnemyTiles.Add(new Tile(Spawn(j, i, GridEnemy.transform), j, i));
            }
        }
    }

    /// <summary>
    /// Shows the result for three seconds, hands control back, hides the UI and resets the boards;
    /// end stays true until this finishes.
    /// </summary>
    public IEnumerator EndGame(turntxt e)
    {
        end = true;
        ShowText(e);
        yield return new WaitForSeconds(3f);
        Task.instance.ChangeTask(this.gameObject.tag, true);
        SetPause();
        pause = true;
        Clear();
        end = false;
        yield break;
    }

    private void SetPause()
    {
        if (BattleHackUI != null)
        {
            BattleHackUI.SetActive(false);
        }
    }

    /// <summary>
    /// Green marks states good for the player and red marks the opponent's turn or a loss.
    /// </summary>
    private void ShowText(turntxt e)
    {
        switch (e)
        {
            case turntxt.EnemyTurn:
                turnText.color = red;
                turnText.text = "Enemy Turn";
                break;

            case turntxt.YourTurn:
                turnText.color = green;
                turnText.text = "Your Turn";
                break;

            case turntxt.YouLose:
                turnText.color = red;
                turnText.text = "You Lose";
                break;

            case turntxt.YouWin:
                turnText.color = green;
                turnText.text = "You Win";
                break;
            case turntxt.Setships:
                turnText.color = green;
                turnText.text = "Set Ships";
                break;
        }
    }

    /// <summary>
    /// Picks a random enemy cell that is not a ship and has no ship among its eight neighbours, so
    /// new enemy ships never touch existing ones. It retries by recursion until such a cell is
    /// found.
    /// </summary>
    private Tile RandomEnemyTile()
    {
        Tile target = EnemyTiles[UnityEngine.Random.Range(0, EnemyTiles.Count())];
        List<Tile> neartile = GetNearTiles(target, EnemyTiles, false).ToList();
        if (neartile.Exists(A => A.type == "ship") || target.type == "ship")
        {
            return RandomEnemyTile();
        }
        else
        {
            return target;
        }
    }
    /// <summary>
    /// Both sides are checked on their own terms; a win also advances the mission tied to this
    /// object's tag.
    /// </summary>
    private void CheckForEnd()
    {
        if (EnemyTiles.Exists(A => A.type == "ship") == false)
        {
            StartCoroutine(EndGame(turntxt.YouWin));
            Mission.Next(this.gameObject.tag);
        }
        if (Tiles.Exists(A => A.type == "ship") == false)
        {
            StartCoroutine(EndGame(turntxt.YouLose));
        }
    }

    /// <summary>
    /// The computer's shot. Hunt mode fires next to earlier hits; otherwise it fires at random.
    /// After a hit it schedules another call 0.4 s later, and after a miss it gives the turn back.
    /// </summary>
    private void AITurn()
    {
        if (end == true) return;
        CheckForEnd();
        if (DestroyedTiles.Exists(A => A.type == "dship") == true)
        {
            List<Tile> Targets = new List<Tile>();
            DestroyedTiles.ForEach(A =>
            {
                // Candidates are untouched orthogonal neighbours of every hit. A cell next to two
                // hits is added twice, which doubles its chance of being picked.
                Targets.AddRange(GetNearTiles(A, Tiles, true).Where(J => J.type != "dship" && J.type != "dtile").ToList());
            });
            Tile target = Targets[UnityEngine.Random.Range(0, Targets.Count())];
            if (target.type == "tile")
            {
                target.DestroyTile();
            }
            else if (target.type == "ship")
            {
                target.DestroyShip();
                DestroyedTiles.Add(target);
                // The ship counts as sunk when no hit cell still touches an intact ship cell; then
                // every untouched cell around it is marked as a miss and tracking resets.
                bool finished = true;
                // This sets finished to false as soon as any hit cell has an intact ship cell
                // among its eight neighbours.
                DestroyedTiles.ForEach(A =>
                {
                    GetNearTiles(A, Tiles, false).Where(J => J.type == "ship").ToList().ForEach(G => { finished = false; });
                });
                if (finished == true)
                {
                    DestroyedTiles.ForEach(A =>
                    {
                        GetNearTiles(A, Tiles, false).Where(J => J.type == "tile").ToList().ForEach(J => J.DestroyTile());
                    });
                    DestroyedTiles.Clear();
                }
                Invoke("AITurn", 0.4f);
            }
        }
        else
        {
            // Random fire, retrying until the pick lands on a cell not shot before.
            while (true)
            {
                Tile target = Tiles[UnityEngine.Random.Range(0, Tiles.Count())];
                if (target.type == "tile")
                {
                    target.DestroyTile();
                    break;
                }
                else if (target.type == "ship")
                {
                    target.DestroyShip();
                    // A hit with no intact ship neighbour is a one-cell ship: it is sunk at once
                    // and all its neighbours are marked as misses instead of being tracked.
                    if (GetNearTiles(target, Tiles, false).Exists(A => A.type == "ship") == true)
                    {
                        DestroyedTiles.Add(target);
                    }
                    else
                    {
                        GetNearTiles(target, Tiles, false).ForEach(J => J.DestroyTile());
                    }
                    Invoke("AITurn", 0.4f);
                    break;
                }
            }
        }
        // After a hit the computer shoots again, so the turn is not handed back yet.
        if (IsInvoking("AITurn") == false) ShowText(turntxt.YourTurn);
        // Checked again after the shot, because this shot may have sunk the last player ship.
        CheckForEnd();
        return;
    }

    /// <summary>
    /// Returns true when the player keeps the turn: on a hit, or on a click of a cell already shot.
    /// It returns false on a miss. A ship is sunk once no cell with its seqnum is left un-hit, and
    /// then every untouched cell around its hit cells is marked as a miss.
    /// </summary>
    private bool PlayerTurn(Tile tileinstance)
    {
        if (end == true || tileinstance.type == "dtile" || tileinstance.type == "dship") return true;
        if (tileinstance.type == "tile")
        {
            tileinstance.DestroyTile();
            return false;
        }
        else if (tileinstance.type == "ship")
        {
            tileinstance.anim.SetTrigger("SpawnShip");

            tileinstance.DestroyShip();
            if (EnemyTiles.Exists(A => A.seqnum == tileinstance.seqnum && A.type != "dship") == false)
            {
                EnemyTiles.Where(A => A.seqnum == tileinstance.seqnum && A.type == "dship").ToList().ForEach(T =>
                {
                    GetNearTiles(T, EnemyTiles, false).Where(G => G.type == "tile").ToList().ForEach(J =>
                    {
                        J.DestroyTile();
                    });
                });
            }

            CheckForEnd();

            return true;
        }
        return false;
    }

    /// <summary>
    /// Handles a click in one of three phases: placement (until ingame), a multiplayer shot, or a
    /// single-player shot.
    /// </summary>
    public void TileClick(GameObject tile)
    {
        if (ingame == false)
        {
            if (Tiles.Exists(A => A.tile == tile) == true)
            {
                bool result = false;
                Tile tileinstance = Tiles.Where(A => A.tile == tile).Single();
                List<Tile> targets = GetNearTiles(tileinstance, Tiles, false);
                // The first cell of a ship must have no ship among its eight neighbours. Each
                // later cell must touch no other ship and share an edge with a cell of the current
                // ship, so ships can bend as long as they are connected.
                if (currentspawn == 0 && targets.Exists(A => A.type == "ship") == false)
                {
                    LastTile.Clear();
                    tileinstance.SpawnShip(currentsequence);
                    result = true;
                    currentspawn++;
                }
                else if (targets.Exists(A => A.type == "ship" && A.seqnum != currentsequence) == false && GetNearTiles(tileinstance, Tiles, true).ToList().Exists(A => A.type == "ship" && A.seqnum == currentsequence) == true)
                {
                    tileinstance.SpawnShip(currentsequence);
                    result = true;
                    currentspawn++;
                }

                // For example, ships[0] is 4, so the fourth accepted cell moves placement on to
                // ship 1. After the tenth ship, placement ends.
                if (currentspawn == ships[currentsequence])
                {
                    currentsequence++;
                    currentspawn = 0;
                }
                if (currentsequence == ships.Count())
                {
                    ingame = true;
                    LastTile.Clear();
                }
                // Mirrors placement: each accepted player cell adds one enemy cell. Since LastTile
                // is cleared when the player starts a ship, each enemy ship ends up the same
                // length as the player's matching ship.
                if (result == true && isMultiplayer == false)
                {
                    if (LastTile.Exists(A => A.type == "ship") == false)
                    {
                        LastTile.Add(RandomEnemyTile());
                        currentsequenceEN++;
                        LastTile.ForEach(A =>
                        {
                            A.SpawnShipWithoutAnim(currentsequenceEN);
                        });
                    }
                    else
                    {
                        // Grows the enemy ship by exactly one cell, chosen among untouched
                        // orthogonal neighbours of its cells that have no other enemy ship among
                        // their eight neighbours.
                        int length = LastTile.Count() + 1;
                        while (LastTile.Count() < length)
                        {
                            List<Tile> PotentialTiles = new List<Tile>();
                            LastTile.ForEach(A =>
                            {
                                PotentialTiles.AddRange(GetNearTiles(A, EnemyTiles, true).ToList().Where(J => J.type != "ship"));
                            });
                            PotentialTiles = PotentialTiles.Where(A => GetNearTiles(A, EnemyTiles, false).Exists(J => J.seqnum != currentsequenceEN && J.type == "ship") == false).ToList();  
                            // A ship boxed in by the fleet has no cell left to grow into; it is taken
                            // up and laid again from a new seed, cell by cell, to its length.
                            if (PotentialTiles.Count() == 0)
                            {
                                LastTile.ForEach(A => { A.type = "tile"; A.seqnum = 0; });
                                LastTile.Clear();
                                LastTile.Add(RandomEnemyTile());
                                LastTile.First().SpawnShipWithoutAnim(currentsequenceEN);
                                continue;
                            }
                            // After a restart LastTile holds only the new seed, so the loop keeps
                            // adding cells until the original target length is reached again.
                            Tile D = PotentialTiles[UnityEngine.Random.Range(0, PotentialTiles.Count())];
                            D.SpawnShipWithoutAnim(currentsequenceEN);
                            LastTile.Add(D);
                        }
                    }
                }
            }
        }
        else if (isMultiplayer == true)
        {
            if (CurrentTurn == true)
            {
                // Only untouched enemy cells can be fired at. The cell just shows a loading
                // animation until the opponent's reply reveals hit or miss.
                if (EnemyTiles.Exists(A => A.tile == tile && A.type == "tile") == true)
                {
                    Tile tileinstance = EnemyTiles.Where(A => A.tile == tile).Single();
                    tileinstance.anim.SetTrigger("LoadingTile");
                    SendData(true, false, tileinstance.i, tileinstance.j, false, 0);
                }
            }
        }
        else
        {
            // While the computer's shot is pending it is not the player's turn.
            if (EnemyTiles.Exists(A => A.tile == tile) == true && IsInvoking("AITurn") == false)
            {
                Tile tileinstance = EnemyTiles.Where(A => A.tile == tile).Single();
                // A miss hands the turn to the computer after 0.4 s.
                if(PlayerTurn(tileinstance) == false)
                {
                    ShowText(turntxt.EnemyTurn);
                    Invoke("AITurn", 0.4f);
                }
            }
        }
    }

    /// <summary>
    /// Returns the diagonal and orthogonal neighbours that exist in tilegrid, or only the four
    /// orthogonal ones when OnlyBordering is true. Edge cells get fewer: corner (0,0) gets 3, or 2
    /// when OnlyBordering is true. Each direction is found by a linear scan of the list.
    /// </summary>
    private List<Tile> GetNearTiles(Tile t, List<Tile> tilegrid, bool OnlyBordering)
    {
        List<Tile> retn = new List<Tile>();
        if (OnlyBordering == false)
        {
            if (tilegrid.Exists(A => A.i + 1 == t.i && A.j + 1 == t.j) == true)
            {
                retn.Add(tilegrid.Where(A => A.i + 1 == t.i && A.j + 1 == t.j).Single());
            }
            if (tilegrid.Exists(A => A.i - 1 == t.i && A.j - 1 == t.j) == true)
            {
                retn.Add(tilegrid.Where(A => A.i - 1 == t.i && A.j - 1 == t.j).Single());
            }
            if (tilegrid.Exists(A => A.i + 1 == t.i && A.j - 1 == t.j) == true)
            {
                retn.Add(tilegrid.Where(A => A.i + 1 == t.i && A.j - 1 == t.j).Single());
            }
            if (tilegrid.Exists(A => A.i - 1 == t.i && A.j + 1 == t.j) == true)
            {
                retn.Add(tilegrid.Where(A => A.i - 1 == t.i && A.j + 1 == t.j).Single());
            }
        }
        if (tilegrid.Exists(A => A.i == t.i && A.j + 1 == t.j) == true)
        {
            retn.Add(tilegrid.Where(A => A.i == t.i && A.j + 1 == t.j).Single());
        }
        if (tilegrid.Exists(A => A.i == t.i && A.j - 1 == t.j) == true)
        {
            retn.Add(tilegrid.Where(A => A.i == t.i && A.j - 1 == t.j).Single());
        }
        if (tilegrid.Exists(A => A.i + 1 == t.i && A.j == t.j) == true)
        {
            retn.Add(tilegrid.Where(A => A.i + 1 == t.i && A.j == t.j).Single());
        }
        if (tilegrid.Exists(A => A.i - 1 == t.i && A.j == t.j) == true)
        {
            retn.Add(tilegrid.Where(A => A.i - 1 == t.i && A.j == t.j).Single());
        }
        return retn;
    }

    /// <summary>
    /// Two kinds of message arrive. ToDestroy true is the opponent's shot at our grid, which we
    /// apply and answer. ToDestroy false is the answer to our own shot, applied to the enemy grid.
    /// </summary>
    private void onDataReceived(byte[] buffer)
    {
        bool ToDestroy = BitConverter.ToBoolean(buffer, 0);
        bool isDestroyed = BitConverter.ToBoolean(buffer, 1);
        int i = BitConverter.ToInt32(buffer, 2);
        int j = BitConverter.ToInt32(buffer, 6);
        bool fullDestroy = BitConverter.ToBoolean(buffer, 10);
        int seqnum = BitConverter.ToInt32(buffer, 11);
        if (ToDestroy == true)
        {
            Tile targetTile = Tiles.Where(A => A.i == i && A.j == j).Single();
            if (targetTile.type == "ship")
            {
                // A hit refills the timer bar and the shooter keeps the turn. The reply tells the
                // shooter whether this hit sank the whole ship.
                progressBar.fillAmount += 0.7f;
                targetTile.DestroyShip();
                bool FullDestroy = !Tiles.Exists(A => A.seqnum == targetTile.seqnum && A.type == "ship");
                SendData(false, true, targetTile.i, targetTile.j, FullDestroy, targetTile.seqnum);
                if (Tiles.Exists(A => A.type == "ship") == false)
                {
                    StartCoroutine(EndGame(turntxt.YouLose));
                }
            }
            else
            {
                // A miss is reported back, and the turn passes to this side.
                SendData(false, false, targetTile.i, targetTile.j, false, 0);
                targetTile.DestroyTile();
                CurrentTurn = true;
                ShowText(turntxt.YourTurn);
            }
        }
        else
        {
            Tile targetTile = EnemyTiles.Where(A => A.i == i && A.j == j).Single();
            if (isDestroyed == true)
            {
                progressBar.fillAmount += 0.7f;
                // The seqnum from the reply is copied onto the enemy cell, so that once the ship
                // sinks all of its hit cells can be found and their surroundings marked as misses.
                targetTile.seqnum = seqnum;
                targetTile.DestroyShip();
                if (fullDestroy == true)
                {
                    EnemyTiles.Where(A => A.seqnum == targetTile.seqnum && A.type == "dship").ToList().ForEach(B => GetNearTiles(B, EnemyTiles, false).Where(A => A.type == "tile").ToList().ForEach(A => A.DestroyTile()));
                }
                // Enemy ship cells are known only from hits, so victory is counting 20 hit cells.
                if (EnemyTiles.Count(A => A.type == "dship") == ships.Sum()) StartCoroutine(EndGame(turntxt.YouWin));
            }
            else
            {
                targetTile.DestroyTile();
                CurrentTurn = false;
                ShowText(turntxt.EnemyTurn);
            }
        }
    }

    /// <summary>
    /// Escape hides the minigame UI and hands control back. Otherwise, while Task.inGame is true,
    /// the UI is kept visible.
    /// </summary>
    void Update()
    {
        if (Task.inGame == true)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SetPause();
                pause = true;
            }
            if (pause == false)
            {
                BattleHackUI.SetActive(true);
            }
        }
    }

    public enum turntxt
    {
        Setships,
        YourTurn,
        EnemyTurn,
        YouLose,
        YouWin
    }

    /// <summary>
    /// One grid cell: i is its column, j is its row, type holds the state string, and seqnum is the
    /// ship it belongs to, or 0.
    /// </summary>
    private class Tile
    {
        public string type = "tile";
        public GameObject tile;
        public int i;
        public int j;
        public SpriteRenderer Renderer;
        public Animator anim;
        public int seqnum;

        public Tile(GameObject TILE, int I, int J)
        {
            this.i = I;
            this.j = J;
            this.tile = TILE;
            this.Renderer = TILE.GetComponent<SpriteRenderer>();
            this.anim = TILE.GetComponent<Animator>();
        }

        /// <summary>
        /// Each state change plays the animator trigger of the same name, except
        /// SpawnShipWithoutAnim, which keeps enemy ships hidden.
        /// </summary>
        public void DestroyShip()
        {
            this.anim.SetTrigger("DestroyShip");
            this.type = "dship";
        }

        public void DestroyTile()
        {
            this.anim.SetTrigger("DestroyTile");
            this.type = "dtile";
        }

        public void SpawnShip(int sequenceNumber)
        {
            this.anim.SetTrigger("SpawnShip");
            this.type = "ship";
            this.seqnum = sequenceNumber;
        }
        public void SpawnShipWithoutAnim(int sequenceNumber)
        {
            this.type = "ship";
            this.seqnum = sequenceNumber;
        }
    }
    /// <summary>
    /// While the timer runs, the bar drains 0.05 per second and empties in 20 s from full. Then it
    /// refills and the turn passes to the other side.
    /// </summary>
    void FixedUpdate()
    {
        if (timer == true)
        {
            progressBar.fillAmount -= 0.05f * Time.fixedDeltaTime;
        }
        if (progressBar.fillAmount == 0)
        {
            progressBar.fillAmount = 1f;
            ingame = true;
            CurrentTurn = !CurrentTurn;
            ShowText((CurrentTurn == true) ? turntxt.YourTurn : turntxt.EnemyTurn);
        }
    }

    /// <summary>
    /// Disabling clicks the cancel button, which leaves any room, and hides the UI.
    /// </summary>
    void OnDisable()
    {
        if (WaitingButton != null) WaitingButton.onClick.Invoke();
        SetPause();
    }

    /// <summary>
    /// Each enable starts a fresh board.
    /// </summary>
    void OnEnable()
    {
        Clear();
    }

}
