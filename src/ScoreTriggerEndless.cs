/*
 * Calls AddScoreEndless on the GameManager-tagged object's GameManager when the player enters,
 * then destroys this trigger so it scores once.
 */
using UnityEngine;

[System.Serializable]
public class ScoreTriggerEndless : MonoBehaviour
{
	public void OnTriggerEnter2D (Collider2D other)
	{
		if ((other.tag == "Player")) {
			((GameManager) GameObject.FindGameObjectWithTag("GameManager").GetComponent(typeof(GameManager))).AddScoreEndless();
			GameObject.Destroy(gameObject);
		}
	
	}
}
