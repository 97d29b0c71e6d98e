/*
 * Turns a GUI button into a hold control. OnPress records whether it is down, and every physics
 * step sends that state to the player as ChangeBehavour(object name, pressed). Disabling sends a
 * release, so the player does not keep moving.
 */
using UnityEngine;

[System.Serializable]
public class GUIPlayerMsgSender : MonoBehaviour
{
		public PlayerBehavour player = null;
		public bool pressed = false;
		public GUIPlayerMsgSender()
		{
		}

		public virtual void FixedUpdate()
		{
				if (pressed)
				{
						player.ChangeBehavour(name, true);
				}
				else 
				{
						player.ChangeBehavour(name, false);
				}
		}

		public virtual void OnPress(bool isPressed)
		{
				pressed = isPressed;
		}

		public virtual void OnDisable()
		{
				pressed = false;
				player.ChangeBehavour(name, false);
		}
}
