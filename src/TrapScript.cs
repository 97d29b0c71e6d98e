/*
 * Runs a one-shot trap. The first collider to enter it arms nothing further, and if that collider
 * is the player it fires: the trap tips 90 degrees, or enables its Animator when whatIsThis is
 * "Fall". The player is then lifted, dropped to y -2, and GameOver is called. RestoreTrap re-arms
 * it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TrapScript : MonoBehaviour
{	
	public Vector3 startPos;
	public int i;
	public bool wasTriggered;
	public GameObject player;

	public string whatIsThis;


	public void Start ()
	{
		startPos = transform.position;
	}

	public void OnTriggerEnter2D (Collider2D other)
	{
		if (!wasTriggered)
		{
			// This is set before the tag test, so a non-player entering first also uses up the
			// trap until RestoreTrap.
			wasTriggered = true;
			if (other.tag == "Player")
			{
				player = other.gameObject;

				StartCoroutine(TriggerThisTrap());
			}
		}
	}

	public IEnumerator TriggerThisTrap()
	{
		// A zero wait defers the trap's action by a frame.
		yield return new WaitForSeconds(0f);

		if (whatIsThis != "Fall")
		{
			// Tips the trap 90 degrees clockwise about z from its current angle.
			transform.localEulerAngles = new Vector3(0, 0, transform.localEulerAngles.z - 90);
		}
		else
		{
			GetComponent<Animator>().enabled = true;
		}
		

		StartCoroutine(AnimatePlayerDeath());
	} 

	public IEnumerator AnimatePlayerDeath()
	{
		Vector3 tempPos = new Vector3();
		float t;

		tempPos = player.transform.position;

		player = GameObject.FindGameObjectWithTag("Player");

		// Ten steps of 0.2 raise the player 2 units in its local space.
		for (i = 0; i < 10; i ++)
		{
			player.transform.Translate(0, 0.2f, 0);
			yield return new WaitForSeconds(0.005f);
		}
		for (i = 1; i <= 10; i ++)
		{
			t = i;
			t /= 10;
			// With t from 0.1 to 1.0, the fall starts from the pre-lift position: from y 1, i = 5
			// gives y -0.5.
			player.transform.position = Vector3.Lerp(tempPos, new Vector3(tempPos.x, -2, tempPos.z), t);
			yield return new WaitForSeconds(0.005f);	
		}
		((GameManager) GameObject.FindGameObjectWithTag("GameManager").GetComponent(typeof(GameManager))).GameOver();
	}

	/// <summary>
	/// Puts the trap back as Start found it, untipped, and arms it again.
	/// </summary>
	public void RestoreTrap ()
	{
		transform.position = startPos;
		transform.localEulerAngles = Vector3.zero;
		if (whatIsThis == "Fall")
		{
			// Turns off the Animator that TriggerThisTrap enabled for Fall traps.
			GetComponent<Animator>().enabled = false;
		}
		wasTriggered = false;
	}

}
