/*
 * Passes presses only, never releases, to the player under this object's name; PlayerBehavour then
 * controls the jump's length.
 */
using UnityEngine;

[System.Serializable]
public class JumpButton : MonoBehaviour
{
		public PlayerBehavour player;
		public JumpButton()
		{
		}

		public virtual void OnPress(bool isPressed)
		{
				if (isPressed)
				{
						player.ChangeBehavour(name, true);
				}
		}
}
