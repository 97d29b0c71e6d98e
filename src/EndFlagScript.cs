/*
 * Starts GameManager.Win once, when the first 2D collider enters this trigger. isTriggered blocks
 * repeats until the component is disabled, which rearms it.
 */
using UnityEngine;

[System.Serializable]
public class EndFlagScript : MonoBehaviour
{
		public bool isTriggered = false;
		public EndFlagScript()
		{
		}

		public virtual void OnTriggerEnter2D(Collider2D other)
		{
				if (!isTriggered)
				{
						isTriggered = true;
						MonoBehaviour.print("winning");
						StartCoroutine(((GameManager) GameObject.FindGameObjectWithTag("GameManager").GetComponent(typeof(GameManager))).Win());
				}
		}

		public virtual void OnDisable()
		{
				isTriggered = false;
		}
}
