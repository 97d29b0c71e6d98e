/*
 * Builds the endless course. StartToCreate marks endless mode and creates the parent container on
 * first use. CreateABlock then lays nine ground segments of one to five tiles each, moving right
 * from xPos, with random upper tiles and at most one trap per segment. A checkpoint takes a trap's
 * place after every twenty traps, and a score trigger follows each segment. xPos carries over
 * between calls so each block continues where the last ended, and CleanEndless destroys everything
 * and resets it.
 */
using UnityEngine;

[System.Serializable]
public class LevelCreator : MonoBehaviour
{
		/// <summary>
		/// groundTexture is always 0, so textures[0] is the ground tile and textures[1] the raised
		/// tile placed at y 0.7.
		/// </summary>
		public GameObject[] textures;
		public GameObject[] GroundTraps;
		public GameObject endlessParent;
		public GameObject endlessPrefab;
		public GameObject triggerPrefab;
		public GameObject triggerScorePrefab;
		public GameObject checkPointPrefab;
		public int i = 0;
		public int j = 0;
		/// <summary>
		/// Next free column on x; it starts at 5, clear of the endless respawn point at x 0.
		/// </summary>
		public int xPos = 5;
		public bool shouldInsTrap = false;
		public int trapsinBlock = 0;
		/// <summary>
		/// Traps placed since the last checkpoint, counted across blocks and not reset by
		/// CleanEndless.
		/// </summary>
		public int trapInstantiated = 0;
		public Vector3 CheckPointPos = Vector3.zero;
		public bool isCheckPointed = false;
		public LevelCreator()
		{
		}

		public virtual void Awake()
		{
		}

		public virtual void StartToCreate()
		{
			((GameManager) GetComponent(typeof(GameManager))).isInEndless = true;
			// A destroyed GameObject tests false, so after CleanEndless a fresh container is
			// instantiated.
			if (endlessParent)
			{
				CreateABlock();
			}
			else 
			{
					endlessParent = ((GameObject) GameObject.Instantiate(endlessPrefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)));
					CreateABlock();
			}
		}

		public virtual void CreateABlock()
		{
				MonoBehaviour.print("Blocking");
				int lastTile = 0;
				int groundTexture = 0;
				GameObject instGameObject = null;
				GameObject trigger = null;
				int trapTile = 0;
				// j runs 0..8, so each call lays nine segments.
				for (j = 0; j <= 8; j++)
				{
						shouldInsTrap = false;
						// Range with ints excludes the upper bound, so lastTile is 0..4 and the
						// inner loop runs lastTile+1 tiles.
						lastTile = UnityEngine.Random.Range(0, 5);
						if (lastTile > 0)
						{
								// Chooses which tile of the segment gets a trap, 0..lastTile.
								// Segments with a single tile get no trap.
								trapTile = UnityEngine.Random.Range(0, lastTile + 1);
								shouldInsTrap = true;
						}
						for (i = 0; i <= lastTile; i++)
						{
								// Range(1, 5) yields 1..4, so 3 or 4 gives a raised tile over half
								// the columns on average.
								int upperTileRoll = UnityEngine.Random.Range(1, 5);
								if (upperTileRoll > 2)
								{
										instGameObject = ((GameObject) GameObject.Instantiate(textures[1], new Vector3(xPos + 0.5f, 0.7f, 0), Quaternion.Euler(0, 0, 0)));
										instGameObject.transform.parent = endlessParent.transform;
								}
								if (shouldInsTrap && trapTile == i)
						  {
									// Traps 1..20 are placed normally; the next trap slot gets a
									// checkpoint at x + 0.6, y 2 instead, and the count restarts
									// at 0.
									if (trapInstantiated < 20)
									{
											instGameObject = ((GameObject) GameObject.Instantiate(GroundTraps[0],
									                                                      new Vector3(xPos, 0, 0), Quaternion.Euler(0, 0, 0)));
											instGameObject.transform.parent = endlessParent.transform;
											shouldInsTrap = false;
											trapInstantiated += 1;
									}
									else 
									{
										instGameObject = ((GameObject) GameObject.Instantiate(checkPointPrefab,
										                                                      new Vector3(xPos + 0.6f, 2, 0), Quaternion.Euler(0, 0, 0)));
										instGameObject.transform.parent = endlessParent.transform;
										trapInstantiated = 0;
									}
								}
								instGameObject = ((GameObject) GameObject.Instantiate(textures[groundTexture],
								                                                      new Vector3(xPos, 0, 0), Quaternion.Euler(0, 0, 0)));
								instGameObject.transform.parent = endlessParent.transform;
								// Every column in the segment gets a ground tile whether or not it
								// holds a trap.
								xPos++;
						}
						// The extra trigger sits in the gap column after the fifth segment.
						if (j == 4)
						{
								trigger = ((GameObject) GameObject.Instantiate(triggerPrefab,
								                                                      new Vector3(xPos, 0, 0),
								                                                      Quaternion.Euler(0, 0, 0)));
								trigger.transform.parent = endlessParent.transform;
						}
					// The score trigger is centred in the empty column after each segment; the
					// xPos++ below leaves that column without ground.
					trigger = ((GameObject) GameObject.Instantiate(triggerScorePrefab,
					                                                      new Vector3(xPos + 0.5f, 0, 0),
					                                                      Quaternion.Euler(0, 0, 0)));
					trigger.transform.parent = endlessParent.transform;
						xPos++;
				}
		}

		public virtual void SaveCheckPoint(Vector3 pos)
		{
			isCheckPointed = true;
			CheckPointPos = pos;
		}

		public virtual int GetCheckPointPos()
		{
			// Example: a checkpoint at x 42.6 is returned as 42, its ground column; with none
			// saved the result is 0.
			if (!isCheckPointed)
			{
				return 0;
			}
			else 
			{
				return ((int) CheckPointPos.x);
			}
		}

		public virtual void CleanEndless()
		{
				// Destroy takes effect at the end of the frame, but resetting xPos here means the
				// next block starts back at x 5.
				GameObject.Destroy(endlessParent);
				xPos = 5;
				isCheckPointed = false;
				CheckPointPos = Vector3.zero;
				((GameManager) GetComponent(typeof(GameManager))).isInEndless = false;
		}
}
