/*
 * Passes a click to GameManager.ButtonClicked with this GameObject's name, so renaming the object
 * changes the action.
 */
using UnityEngine;

[System.Serializable]
public class GameManagerButtons : MonoBehaviour
{
		public GameManager manager = null;
		public GameManagerButtons()
		{
		}

		public virtual void OnClick()
		{
				manager.ButtonClicked(name);
		}
}
