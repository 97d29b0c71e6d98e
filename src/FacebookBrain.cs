using UnityEngine;

[System.Serializable]
public class FacebookBrain : MonoBehaviour
{
		public FacebookBrain()
		{
		}

		/// <summary>
		/// Initialises the SDK, then logs in once it is ready.
		/// </summary>
		public virtual void StartFacebook()
		{
				FB.Init(this.OnInitComplete);
		}

		public virtual void OnInitComplete()
		{
				FB.Login("publish_actions");
		}

		/// <summary>
		/// Posts the saved best endless score to the player's feed.
		/// </summary>
		public virtual void PostScore()
		{
				FB.Feed("My best endless score is " + PlayerPrefs.GetInt("endlessScore") + "!");
		}

		public virtual void InviteFriends()
		{
				FB.AppRequest("Come and play with me!");
		}
}
