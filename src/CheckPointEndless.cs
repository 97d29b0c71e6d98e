/*
 * Empty marker component; PlayerBehavour saves an endless-mode checkpoint when it touches an
 * object carrying it.
 */
using UnityEngine;

[System.Serializable]
public class CheckPointEndless : MonoBehaviour
{
		public CheckPointEndless()
		{
		}
}
