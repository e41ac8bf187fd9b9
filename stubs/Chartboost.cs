// Stand-in for the Chartboost ad SDK: an interstitial shows until the player closes it.
namespace ChartboostSDK {
	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation { name = "Default" };
		public string name;
	}

	public class Chartboost {
		private static bool visible;

		public static bool isImpressionVisible () {
			return visible;
		}

		public static void showInterstitial (CBLocation location) {
			System.Console.WriteLine ("ad: interstitial at " + location.name);
			visible = true;
		}

		public static void closeImpression () {
			visible = false;
		}
	}
}
