using UnityEngine;

/// <summary>
/// The catalogue of the studio's games, indexed as Games; each entry's icon is
/// Resources/Icons/{name}Icon.
/// </summary>
public static class AppsData {
	public class GameInfo {
		public GameInfo(string name, bool available) {
			this.name = name;
			this.available = available;
		}

		public string name;
		public bool available;
	}

	public static GameInfo[] gamesInfo = {
		new GameInfo("BlockTower", true),
		new GameInfo("FarmDays", true),
		new GameInfo("SpaceHopper", false),
		new GameInfo("WordGarden", true),
		new GameInfo("ChalkBalls", true)
	};

	private const string studioSite = "http://www.studio.example/";

	public static bool IsAppAvailable(int index) {
		return gamesInfo[index].available;
	}

	/// <summary>
	/// True when a game other than the given one is available.
	/// </summary>
	public static bool IsAnyAppAvailable(Games game) {
		for(int i = 0; i < gamesInfo.Length; i++) {
			if(i != (int)game && IsAppAvailable(i))
				return true;
		}
		return false;
	}

	public static void goToShop(int index) {
		Application.OpenURL(studioSite + "shop/" + gamesInfo[index].name);
	}

	public static void GoToAppRate(int index) {
		Application.OpenURL(studioSite + "rate/" + gamesInfo[index].name);
	}

	public static void GoToLikeSite(int index) {
		Application.OpenURL("https://www.facebook.com/" + gamesInfo[index].name + "Example/");
	}

	public static void ShowPublisherApps() {
		Application.OpenURL(studioSite + "games/");
	}
}
