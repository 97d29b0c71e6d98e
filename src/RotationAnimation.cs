/*
 * Cycles the object's rotation through three Euler angles, waiting time seconds before each, for
 * as long as the component stays enabled.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RotationAnimation : MonoBehaviour
{
	public bool shouldDo;
	public Vector3 scale1;
	public Vector3 scale2;
	public Vector3 scale3;
	
	public float time;
	
	public void OnEnable() 
	{
		shouldDo = true;
		StartCoroutine(Animate());
	}
	
	public void OnDisable()
	{
		// The loop tests this flag only before each full cycle of three steps.
		shouldDo = false;
	}
	
	public IEnumerator Animate()
	{
		while (shouldDo) 
		{	
			yield return new WaitForSeconds(time);
			transform.rotation = Quaternion.Euler(scale1);
			yield return new WaitForSeconds(time);
			transform.rotation = Quaternion.Euler(scale2);
			yield return new WaitForSeconds(time);
			transform.rotation = Quaternion.Euler(scale3);
		}
	}
}
