/*
 * Builds a grid of wall blocks under this object, carves paths through it, marks a finish cell,
 * and removes every carved block. Two random walks run from cell (2,2) until each reaches cell
 * (23,13), and every step clears a cell next to the path as well. Each block records its column
 * (positionX) and row (positionY), counted from 1 at the top-left, and all neighbour lookups scan
 * blockList for matching coordinates. Start does the whole job, and OnEnable calls it again so
 * that each enable replaces the previous maze.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;

public class ProceduralGeneration : MonoBehaviour
{
	private int count = 0;

	public GameObject Block;

	public PlayerController player;

	public Sprite finishSprite;

	/// <summary>
	/// Column and row numbers given to the next block created.
	/// </summary>
	private byte i = 1;
	private byte j = 1;

	private List<block> blockList = new List<block>();

	/// <summary>
	/// Local position of the next block, starting at the top-left corner; each step is 0.08 in x or
	/// y.
	/// </summary>
	private float X = -0.92f;
	private float Y = 0.52f;

	private void OnEnable()
	{
		Start();
	}

	private void Start()
	{
		i = 1;
		j = 1;
		X = -0.92f;
		Y = 0.52f;
		blockList.ForEach(A => {
			Destroy(A.blockObj);
		});
		blockList.Clear();
		blockList.ForEach(A => {
			print(A);
		});
		// Fills rows left to right; a row wraps once X reaches 0.92, and the grid stops when Y
		// drops below -0.52.
		while (X <= 0.92f && Y >= -0.52f)
		{
			GameObject gg = Instantiate(Block, Vector3.zero, transform.rotation);
			blockList.Add(new block(i, j, gg));
			gg.transform.parent = gameObject.transform;
			gg.transform.localPosition = new Vector3(X, Y, -0.1f);
			gg.transform.localScale = new Vector3(1, 1, 1);
			X += 0.08f;
			i++;
			if (X >= 0.92f)
			{
				j++;
				X = -0.92f;
				Y -= 0.08f;
				i = 1;
			}
		}

		// Random.Range on floats gives 1 to 10 inclusive, and ToByte rounds to the nearest
		// integer, so 1 and 10 each cover half the width of the other values (0.5 out of 9).
		byte rnd = System.Convert.ToByte(UnityEngine.Random.Range(1f, 10f));
		block currentBlock = blockList.First();
		block endBlock = blockList.Last();

		// Finds the start (2,2), which is carved at once, and the end (23,13).
		foreach (block blockT in blockList)
		{
			if (blockT.positionY == 2 && blockT.positionX == 2)
			{
				currentBlock = blockT;
				currentBlock.blockObj.SetActive(false);
			}
			if (blockT.positionY == 13 && blockT.positionX == 23)
			{
				endBlock = blockT;
			}
		}

		int count = 0;

		// In the first walk, the chances are right 2.5/9, left 2/9, down 3/9 and up 1.5/9, so it
		// drifts toward the end at the bottom right. The walk never enters column 1 or 24 or row 1
		// or 14, so the outer ring of blocks is never carved.
		while (true)
		{
			count++;
			rnd = System.Convert.ToByte(Random.Range(1f, 10f));
			if (rnd >= 1 && rnd <= 3)
			{
				// A step right also clears the cell below the new position, which makes the
				// corridor two cells wide.
				if (currentBlock.positionX + 1 != 24)
				{
					foreach (block blockT in blockList)
					{
						if (blockT.positionX == currentBlock.positionX + 1 && blockT.positionY == currentBlock.positionY)
						{
							currentBlock = blockT;
							currentBlock.blockObj.SetActive(false);
							if (currentBlock.positionY + 1 != 14)
							{
								foreach (block blockM in blockList)
								{
									if (blockM.positionX == currentBlock.positionX && blockM.positionY == currentBlock.positionY + 1)
									{
										blockM.blockObj.SetActive(false);
										break;
									}
								}
							}
							break;
						}
					}
				}
			}
			else if (rnd >= 4 && rnd <= 5)
			{
				// A step left also clears the cell above the new position.
				if (currentBlock.positionX - 1 != 1)
				{
					foreach (block blockT in blockList)
					{
						if (blockT.positionX == currentBlock.positionX - 1 && blockT.positionY == currentBlock.positionY)
						{
							currentBlock = blockT;
							currentBlock.blockObj.SetActive(false);
							if (currentBlock.positionY - 1 != 1)
							{
								foreach (block blockM in blockList)
								{
									if (blockM.positionX == currentBlock.positionX && blockM.positionY == currentBlock.positionY - 1)
									{
										blockM.blockObj.SetActive(false);
										break;
									}
								}
							}
							break;
						}
					}
				}
			}
			else if (rnd >= 6 && rnd <= 8)
			{
				// Row numbers grow downward, so positionY + 1 is one row lower; a step down also
				// clears the cell to the right.
				if (currentBlock.positionY + 1 != 14)
				{
					foreach (block blockT in blockList)
					{
						if (blockT.positionX == currentBlock.positionX && blockT.positionY == currentBlock.positionY + 1)
						{
							currentBlock = blockT;
							currentBlock.blockObj.SetActive(false);
							if (currentBlock.positionX + 1 != 24)
							{
								foreach (block blockM in blockList)
								{
									if (blockM.positionX == currentBlock.positionX + 1 && blockM.positionY == currentBlock.positionY)
									{
										blockM.blockObj.SetActive(false);
										break;
									}
								}
							}
							break;
						}
					}
				}
			}
			else if (rnd >= 9 && rnd <= 10)
			{
				// A step up also clears the cell to the left of the new position.
				if (currentBlock.positionY - 1 != 1)
				{
					foreach (block blockT in blockList)
					{
						if (blockT.positionX == currentBlock.positionX && blockT.positionY == currentBlock.positionY - 1)
						{
							currentBlock = blockT;
							currentBlock.blockObj.SetActive(false);
							if (currentBlock.positionX - 1 != 1)
							{
								foreach (block blockM in blockList)
								{
									if (blockM.positionX == currentBlock.positionX - 1 && blockM.positionY == currentBlock.positionY)
									{
										blockM.blockObj.SetActive(false);
										break;
									}
								}
							}
							break;
						}
					}
				}
			}

			// The only exit from the loop is reaching the end cell; there is no limit on the
			// number of steps.
			if (currentBlock.positionX == endBlock.positionX && currentBlock.positionY == endBlock.positionY)
			{
				break;
			}
		}

		// Resets currentBlock to the start so that the second walk carves an independent path.
		foreach (block blockT in blockList)
		{
			if (blockT.positionY == 2 && blockT.positionX == 2)
			{
				currentBlock = blockT;
				currentBlock.blockObj.SetActive(false);
			}
			if (blockT.positionY == 13 && blockT.positionX == 23)
			{
				endBlock = blockT;
			}
		}

		count = 0;


		// In the second walk, the chances are right 3.5/9, left 1/9, down 2/9 and up 2.5/9, so
		// more of its steps go right and up than in the first walk.
		while (true)
		{
			count++;
			rnd = System.Convert.ToByte(Random.Range(1f, 10f));
			if (rnd >= 1 && rnd <= 4)
			{
				if (currentBlock.positionX + 1 != 24)
				{
					foreach (block blockT in blockList)
					{
						if (blockT.positionX == currentBlock.positionX + 1 && blockT.positionY == currentBlock.positionY)
						{
							currentBlock = blockT;
							currentBlock.blockObj.SetActive(false);
							if (currentBlock.positionY + 1 != 14)
							{
								foreach (block blockM in blockList)
								{
									if (blockM.positionX == currentBlock.positionX && blockM.positionY == currentBlock.positionY + 1)
									{
										blockM.blockObj.SetActive(false);
										break;
									}
								}
							}
							break;
						}
					}
				}
			}
			else if (rnd >= 5 && rnd <= 5)
			{
				if (currentBlock.positionX - 1 != 1)
				{
					foreach (block blockT in blockList)
					{
						if (blockT.positionX == currentBlock.positionX - 1 && blockT.positionY == currentBlock.positionY)
						{
							currentBlock = blockT;
							currentBlock.blockObj.SetActive(false);
							if (currentBlock.positionY - 1 != 1)
							{
								foreach (block blockM in blockList)
								{
									if (blockM.positionX == currentBlock.positionX && blockM.positionY == currentBlock.positionY - 1)
									{
										blockM.blockObj.SetActive(false);
										break;
									}
								}
							}
							break;
						}
					}
				}
			}
			else if (rnd >= 6 && rnd <= 7)
			{
				if (currentBlock.positionY + 1 != 14)
				{
					foreach (block blockT in blockList)
					{
						if (blockT.positionX == currentBlock.positionX && blockT.positionY == currentBlock.positionY + 1)
						{
							currentBlock = blockT;
							currentBlock.blockObj.SetActive(false);
							if (currentBlock.positionX + 1 != 24)
							{
								foreach (block blockM in blockList)
								{
									if (blockM.positionX == currentBlock.positionX + 1 && blockM.positionY == currentBlock.positionY)
									{
										blockM.blockObj.SetActive(false);
										break;
									}
								}
							}
							break;
						}
					}
				}
			}
			else if (rnd >= 8 && rnd <= 10)
			{
				if (currentBlock.positionY - 1 != 1)
				{
					foreach (block blockT in blockList)
					{
						if (blockT.positionX == currentBlock.positionX && blockT.positionY == currentBlock.positionY - 1)
						{
							currentBlock = blockT;
							currentBlock.blockObj.SetActive(false);
							if (currentBlock.positionX - 1 != 1)
							{
								foreach (block blockM in blockList)
								{
									if (blockM.positionX == currentBlock.positionX - 1 && blockM.positionY == currentBlock.positionY)
									{
										blockM.blockObj.SetActive(false);
										break;
									}
								}
							}
							break;
						}
					}
				}
			}

			// The end cell was carved by the walk, so it is reactivated and restyled as the
			// finish, with its collider on and its first child removed.
			if (currentBlock.positionX == endBlock.positionX && currentBlock.positionY == endBlock.positionY)
			{
				currentBlock.blockObj.SetActive(true);
				currentBlock.blockObj.GetComponent<BoxCollider2D>().enabled = true;
				currentBlock.blockObj.name = "Finish";
				currentBlock.blockObj.GetComponent<SpriteRenderer>().sprite = finishSprite;
				currentBlock.blockObj.transform.localScale = new Vector3(0.75f, 0.75f, 0);
				Destroy(currentBlock.blockObj.transform.GetChild(0).gameObject);
				break;
			}
		}
		// Tells the player whether the cell right of the start, (3,2), is still a wall.
		player.StartDown = blockList.Where(A => A.positionX == 3 && A.positionY == 2).Single().blockObj.activeInHierarchy;
		// Carved blocks are inactive, so destroying them leaves only the walls and the finish in
		// the scene.
		blockList.Where(A => !A.blockObj.activeInHierarchy).ToList().ForEach(A => Destroy(A.blockObj));
	}

	private void Update()
	{
	}

	/// <summary>
	/// Grid cell record: its byte column and row and the block object placed there.
	/// </summary>
	public class block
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
