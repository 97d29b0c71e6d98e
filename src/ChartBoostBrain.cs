/*
 * Shows Chartboost interstitial ads. On enable it initializes the binding, caches the "default"
 * interstitial and shows it; app pause and component disable are passed on to the binding. Every
 * second call to CountAndCheck shows an ad, and each show is followed by caching the next one.
 */
using UnityEngine;

[System.Serializable]
public class ChartBoostBrain : MonoBehaviour
{
		/// <summary>
		/// Calls to CountAndCheck since the last ad shown by it; reset to 0 on reaching 2.
		/// </summary>
		public int counter = 0;
		public ChartBoostBrain()
		{
		}

		public virtual void OnEnable()
		{
				Chartboost.CBBinding.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
				Chartboost.CBBinding.cacheInterstitial("default");
				if (typeof(Chartboost.CBBinding) != null)
				{
						this.ShowNew();
				}
		}

		public virtual void OnApplicationPause(bool paused)
		{
				Chartboost.CBBinding.pause(paused);
		}

		public virtual void OnDisable()
		{
				Chartboost.CBBinding.destroy();
		}

		public virtual void Update()
		{
				if (Input.GetKeyUp(KeyCode.Escape))
				{
						// When the binding reports it consumed the back key, the app stays open;
						// only otherwise does Escape quit.
						if (Chartboost.CBBinding.onBackPressed())
						{
								return;
						}
						else 
						{
								Application.Quit();
						}
				}
		}

		public virtual void ShowNew()
		{
				MonoBehaviour.print("showingAd");
				if (typeof(Chartboost.CBBinding) != null)
				{
						Chartboost.CBBinding.showInterstitial("default");
				}
				// Caching straight after a show means a later ShowNew has an interstitial ready.
				Chartboost.CBBinding.cacheInterstitial("default");
		}

		public virtual void CountAndCheck()
		{
				counter++;
				// Example: the first GameOver makes counter 1 with no ad; the second makes it 2,
				// resets it to 0 and shows one.
				if (this.counter >= 2)
				{
						counter = 0;
						MonoBehaviour.print("Showing");
						ShowNew();
				}
		}
}
