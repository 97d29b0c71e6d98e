/*
 * When the player enters, asks LevelCreator on the GameManager-tagged object for a block, then
 * destroys this trigger.
 */
using UnityEngine;

[System.Serializable]
public class TriggerEndless : MonoBehaviour
{
	public void OnTriggerEnter2D (Collider2D other)
	{
		if ((other.tag == "Player")) {
			((LevelCreator) GameObject.FindGameObjectWithTag("GameManager").GetComponent(typeof(LevelCreator))).CreateABlock();
			GameObject.Destroy(gameObject);
		}
	
	}
}
