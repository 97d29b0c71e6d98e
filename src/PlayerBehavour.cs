/*
 * Moves the 2D player by translating its transform directly rather than with physics forces. Each
 * FixedUpdate casts three-ray probes to find blocked sides, ground and ceiling, then applies
 * walking, a fixed-length jump and a constant fall. Input arrives through ChangeBehavour from the
 * GUI buttons, keyed by button name. GameManager's Respawn resets position and motion flags, and
 * LateUpdate keeps the camera on the player's x.
 */
using UnityEngine;

[System.Serializable]
public class PlayerBehavour : MonoBehaviour
{
		/// <summary>
		/// Distance moved per physics step while walking; 65% of it in the air.
		/// </summary>
		public float moveAmount = 0.0F;
		/// <summary>
		/// Distance per physics step, used both rising during a jump and falling.
		/// </summary>
		public float jumpAmount = 0.0F;
		public bool goLeft = false;
		public bool goRight = false;
		public bool shouldJump = false;
		public bool allowJumpButton = true;
		/// <summary>
		/// Physics steps since the jump began; ChangeBehavour resets it to 0.
		/// </summary>
		public int i = 0;
		public bool applyPhysics = false;
		/// <summary>
		/// Example: 10 gives nine rising steps (i = 1..9) of jumpAmount, then at i = 10 the jump
		/// ends and falling begins.
		/// </summary>
		public int timeJumping = 0;
		public bool blockLeft = false;
		public bool blockRight = false;
		public bool isJumping = false;
		public bool isFalling = false;
		public Transform mainCam;
		public bool disableController = false;
		public Sprite moverenderer;
		public Sprite stoprenderer;
		/// <summary>
		/// Walk animation counter: 1..4 shows the move sprite, 6..9 the stop sprite, and 11 wraps
		/// to 0.
		/// </summary>
		public int j = 0;
		public int layer = 9;
		public int layermask;
		public PlayerBehavour()
		{
				// 1 << 9 = 512, a mask with only layer 9's bit set.
				layermask = 1 << layer;
		}

		public virtual void FixedUpdate()
		{
				if (!disableController)
				{
						// Three rays at x - 0.3 and heights -0.45, 0 and 0.2 probe 0.02 to the
						// left; the right probe mirrors this from x + 0.2.
						if (CastRayDetector(-0.3F, -0.3F, -0.3F, -0.45F, 0, 0.2F, -1, 0, 0.02F))
						{
								blockLeft = true;
						}
						else 
						{
								blockLeft = false;
						}
						if (CastRayDetector(0.2F, 0.2F, 0.2F, -0.45F, 0, 0.2F, 1, 0, 0.02F))
						{
								blockRight = true;
						}
						else 
						{
								blockRight = false;
						}
						if (!blockLeft && goLeft)
						{
								j++;
								if (j < 5)
								{
										((SpriteRenderer) GetComponent(typeof(SpriteRenderer))).sprite = moverenderer;
								}
								if (j > 5 && j < 10)
								{
										((SpriteRenderer) GetComponent(typeof(SpriteRenderer))).sprite = stoprenderer;
								}
								if (j > 10)
								{
										j = 0;
								}
								// Facing left is a 180° Y turn, so the positive local Translate
								// below moves left in world space.
								transform.rotation = Quaternion.Euler(0, 180, 0);
								if (isJumping || isFalling)
								{
										transform.Translate(moveAmount * 0.65F, 0, 0);
								}
								else 
								{
										transform.Translate(moveAmount, 0, 0);
								}
						}
						if (!blockRight && goRight)
						{
								j++;
								if (j < 5)
								{
										((SpriteRenderer) GetComponent(typeof(SpriteRenderer))).sprite = moverenderer;
								}
								if (j > 5 && j < 10)
								{
										((SpriteRenderer) GetComponent(typeof(SpriteRenderer))).sprite = stoprenderer;
								}
								if (j > 10)
								{
										j = 0;
								}
								transform.rotation = Quaternion.Euler(0, 0, 0);
								if (isJumping || isFalling)
								{
										transform.Translate(moveAmount * 0.65F, 0, 0);
								}
								else 
								{
										transform.Translate(moveAmount, 0, 0);
								}
						}
						// Falling is applied before the jump step, and a finished jump only sets
						// applyPhysics here, so the fall starts on the next step.
						if (applyPhysics)
						{
								isFalling = true;
								transform.Translate(0, - jumpAmount, 0);
						}
						if (shouldJump)
						{
								i++;
								if (i < timeJumping)
								{
										isJumping = true;
										transform.Translate(0, jumpAmount, 0);
								}
								else 
								{
										isJumping = false;
										shouldJump = false;
										applyPhysics = true;
								}
						}
						// Ground is probed only when not rising. A hit stops falling and re-allows
						// jumping; no hit under the feet, as after walking off an edge, starts a
						// fall.
						if (!isJumping)
						{
								if (CastRayDetector(-0.3F, -0.1F, 0.1F, -0.5F, -0.5F, -0.5F, 0, -1, 0.02F))
								{
										applyPhysics = false;
										allowJumpButton = true;
										isFalling = false;
								}
								else 
								{
										allowJumpButton = false;
										applyPhysics = true;
								}
						}
						// A ceiling hit sets i to timeJumping, so the next step's i++ fails the i
						// < timeJumping test and the jump turns into a fall.
						if ((isJumping && CastRayDetector(-0.3F, 0, 0.3F, 0.5F, 0.5F, 0.5F, 0, 1, 0.1F)))
						{
								i = timeJumping;
								allowJumpButton = false;
								applyPhysics = true;
						}
				}
		}

		public virtual void LateUpdate()
		{
				// Runs after the movement in FixedUpdate and Update, so the camera follows only
				// the horizontal position and keeps its own height and depth.
				mainCam.position = new Vector3(transform.position.x, mainCam.position.y, mainCam.position.z);
		}

		/// <summary>
		/// Casts three parallel rays from the given offsets in one direction and length.
		/// Physics2D.Raycast's result converts to true when it hits a collider, and any one hit
		/// makes the result true.
		/// </summary>
		public virtual bool CastRayDetector(float xdelta1, float xdelta2, float xdelta3, float ydelta1, float ydelta2, float ydelta3, int dirx, int diry, float dist)
		{
				Debug.DrawRay(new Vector3(transform.position.x + xdelta1, transform.position.y + ydelta1, transform.position.z), new Vector3(dirx * dist, diry * dist, 0), Color.white);
				Debug.DrawRay(new Vector3(transform.position.x + xdelta2, transform.position.y + ydelta2, transform.position.z), new Vector3(dirx * dist, diry * dist, 0), Color.white);
				Debug.DrawRay(new Vector3(transform.position.x + xdelta3, transform.position.y + ydelta3, transform.position.z), new Vector3(dirx * dist, diry * dist, 0), Color.white);
				bool hit1 = Physics2D.Raycast(new Vector3(transform.position.x + xdelta1, transform.position.y + ydelta1, transform.position.z), new Vector3(dirx, diry, 0), dist);
				bool hit2 = Physics2D.Raycast(new Vector3(transform.position.x + xdelta2, transform.position.y + ydelta2, transform.position.z), new Vector3(dirx, diry, 0), dist);
				bool hit3 = Physics2D.Raycast(new Vector3(transform.position.x + xdelta3, transform.position.y + ydelta3, transform.position.z), new Vector3(dirx, diry, 0), dist);
				return hit1 || hit2 || hit3;
		}

		public virtual void ChangeBehavour(string which, object what)
		{
				// A press on a blocked side is ignored; a release always clears the go flag.
				if (!blockLeft || !((bool) what))
				{
						if (which == "LeftButton")
						{
								goLeft = ((bool) what);
						}
				}
				if (!blockRight || !((bool) what))
				{
						if (which == "RightButton")
						{
								goRight = ((bool) what);
						}
				}
				if (which == "JumpButton")
				{
						// Jumping needs the ground probe's permission; clearing it here stops a
						// held or repeated press from jumping again in the air.
						if (allowJumpButton)
						{
								i = 0;
								allowJumpButton = false;
								shouldJump = ((bool) what);
						}
				}
		}

		/// <summary>
		/// Touching a checkpoint saves it, for the next restart in endless mode.
		/// </summary>
		public virtual void OnTriggerEnter2D(Collider2D other)
		{
				// GetComponent returns null when the component is absent, and Unity treats null as
				// false.
				if (other.GetComponent(typeof(CheckPointEndless)))
				{
						((LevelCreator) GameObject.FindGameObjectWithTag("GameManager").GetComponent(typeof(LevelCreator))).SaveCheckPoint(other.transform.position);
				}
		}

		public virtual void Respawn(Vector3 pos)
		{
				// Clears every movement and block flag so motion from before the death does not
				// carry over; i, j and isFalling keep their values until the next probes and jump
				// reset them.
				transform.position = pos;
				transform.rotation = Quaternion.Euler(0, 0, 0);
				goLeft = false;
				goRight = false;
				applyPhysics = false;
				shouldJump = false;
				isJumping = false;
				allowJumpButton = true;
				blockLeft = false;
				blockRight = false;
		}
}
