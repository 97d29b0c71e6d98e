/*
 * Moves an enemy sprite back and forth in steps. While shouldDo holds, it steps transAmount left
 * in local space six times, waiting time seconds per step and alternating normalSprite and
 * moveSprite. It then turns 180° about Y and runs six more steps. OnEnable starts the coroutine
 * and OnDisable clears the flag.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MobMoverScript : MonoBehaviour
{
		public bool shouldDo = false;
		public int i = 0;
		public float transAmount = 0.0F;
		public float time = 0.0F;
		public Sprite normalSprite;
		public Sprite moveSprite;
		public int counter = 0;
		public MobMoverScript()
		{
		}

		public virtual void OnEnable()
		{
				shouldDo = true;
				StartCoroutine(Move());
		}

		public virtual void OnDisable()
		{
				shouldDo = false;
		}

		public virtual System.Collections.IEnumerator Move()
		{
				// shouldDo is read only at the top of each pass, so a pass already under way
				// finishes its steps.
				while (shouldDo)
				{
						counter++;
						for (i = 0; i <= 5; i++)
						{
								counter++;
								// The even/odd test swaps the sprite on each step, giving a
								// two-frame walk cycle.
								if (counter % 2 == 0)
								{
										((SpriteRenderer) GetComponent(typeof(SpriteRenderer))).sprite = normalSprite;
								}
								if (counter % 2 != 0)
								{
										((SpriteRenderer) GetComponent(typeof(SpriteRenderer))).sprite = moveSprite;
								}
								transform.Translate(- transAmount, 0, 0);
								yield return new UnityEngine.WaitForSeconds(time);
						}
						// Translate works in local space, so after a Y flip the same negative step
						// moves the other way in world space. The turn happens once per pass, so
						// after the first pass each direction gets twelve steps before turning.
						transform.Rotate(0, 180, 0);
						counter = 0;
						for (i = 0; i <= 5; i++)
						{
								counter++;
								if (counter % 2 == 0)
								{
										((SpriteRenderer) GetComponent(typeof(SpriteRenderer))).sprite = normalSprite;
								}
								if (counter % 2 != 0)
								{
										((SpriteRenderer) GetComponent(typeof(SpriteRenderer))).sprite = moveSprite;
								}
								transform.Translate(- transAmount, 0, 0);
								yield return new UnityEngine.WaitForSeconds(time);
						}
				}
		}
}
