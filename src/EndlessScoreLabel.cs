/*
 * Writes the saved best endless score from PlayerPrefs into the UILabel on this object. It
 * refreshes on Awake and again on each enable, so it picks up scores saved while the label was
 * hidden.
 */
using UnityEngine;
using System;

[System.Serializable]
public class EndlessScoreLabel : MonoBehaviour
{
		public EndlessScoreLabel()
		{
		}

		public virtual void Awake()
		{
				MonoBehaviour.print(PlayerPrefs.GetInt("endlessScore"));
				((UILabel) GetComponent(typeof(UILabel))).text = ("Endless\nScore:" + PlayerPrefs.GetInt("endlessScore"));
		}

		public virtual void OnEnable()
		{
				((UILabel) GetComponent(typeof(UILabel))).text = ("Endless\nScore:" + PlayerPrefs.GetInt("endlessScore"));
		}
}
