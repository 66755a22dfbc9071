// Stand-ins for the ad and analytics services: the AdMob plug-in, the Chartboost SDK and the Flurry agent.
// They show no ad and send nothing; each call prints one line.
using System;
using UnityEngine;

public class AdMob : MonoBehaviour {
	public void StartAdMob() {
		print("AdMob: banner started");
	}

	public void StopAdMob() {
		print("AdMob: banner stopped");
	}

	public static void showInterstitial() {
		print("AdMob: interstitial");
	}
}

namespace ChartboostSDK {
	public enum CBLocation { Default }

	public static class CBExternal {
		public static void showInterstitial(CBLocation location) {
			Console.WriteLine("Chartboost: interstitial at " + location);
		}
	}
}

public class FlurryAgent {
	public static readonly FlurryAgent Instance = new FlurryAgent();

	public void logEvent(string eventName) {
		Console.WriteLine("Flurry: event " + eventName);
	}
}
