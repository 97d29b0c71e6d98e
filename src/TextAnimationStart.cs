/*
 * Cycles the object's local scale through three values, waiting time seconds before each, while
 * the component is enabled.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TextAnimationStart : MonoBehaviour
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
		// Stops the loop only at the top of its next cycle, after the remaining scale steps.
		shouldDo = false;
	}
	
	public IEnumerator Animate()
	{
		while (shouldDo) 
		{	
			yield return new WaitForSeconds(time);
			transform.localScale = scale1;
			yield return new WaitForSeconds(time);
			transform.localScale = scale2;
			yield return new WaitForSeconds(time);
			transform.localScale = scale3;
		}
	}
}
