/*
 * Passes a click to GameManager.LevelClicked, so the object's name must have the form BLevel_N.
 */
using UnityEngine;

[System.Serializable]
public class LevelButtonClicked : MonoBehaviour
{
		public GameManager manager;
		public LevelButtonClicked()
		{
		}

		public virtual void OnClick()
		{
				manager.LevelClicked(name);
		}
}
