using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's progress and settings, kept in PlayerPrefs: Read loads them, Save stores them. The
/// sound-effects flag is saved as soon as it is set.
/// </summary>
public class UserDataManager {
	public class UserData {
		public UserData(int ID, int points, int maxPoints) {
			this.ID = ID;
			Points = points;
			MaxPoints = maxPoints;
		}

		public int ID { get; private set; }
		public int Points { get; set; }
		public int MaxPoints { get; set; }
	}

	private bool soundEffects = true;

	public List<UserData> UserDataList { get; private set; }
	/// <summary>
	/// The menu's one sound button saves music and effects together, so music follows that flag.
	/// </summary>
	public bool BackgroundMusic {
		get { return soundEffects; }
	}
	public int ChapterReached { get; set; }
	public string PlayerName { get; set; }

	public bool SoundEffects {
		get { return soundEffects; }
		set {
			soundEffects = value;
			PlayerPrefs.SetInt("SoundEffects", value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public UserDataManager() {
		UserDataList = new List<UserData>();
		PlayerName = "Player";
	}

	/// <summary>
	/// A first run has sound and music on and chapter 0 reached. Records are stored as
	/// "ID,points,max" separated by ';'.
	/// </summary>
	public void Read() {
		soundEffects = PlayerPrefs.GetInt("SoundEffects", 1) == 1;
		ChapterReached = PlayerPrefs.GetInt("ChapterReached", 0);
		PlayerName = PlayerPrefs.GetString("PlayerName", PlayerName);

		UserDataList.Clear();
		foreach(string record in PlayerPrefs.GetString("UserData").Split(';')) {
			string[] cells = record.Split(',');
			if(cells.Length == 3)
				UserDataList.Add(new UserData(int.Parse(cells[0]), int.Parse(cells[1]), int.Parse(cells[2])));
		}
	}

	public void Save() {
		PlayerPrefs.SetInt("SoundEffects", soundEffects ? 1 : 0);
		PlayerPrefs.SetInt("ChapterReached", ChapterReached);
		PlayerPrefs.SetString("PlayerName", PlayerName);
		PlayerPrefs.SetString("UserData", string.Join(";", UserDataList.ConvertAll(x => x.ID + "," + x.Points + "," + x.MaxPoints)));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The record of that level, or null when it has none.
	/// </summary>
	public UserData GetUserData(int id) {
		return UserDataList.Find(x => x.ID == id);
	}

	/// <summary>
	/// Each level counts once, with the record that GetUserData returns for it.
	/// </summary>
	public int GetTotalPoints() {
		int total = 0;
		foreach(UserData userData in UserDataList)
			if(GetUserData(userData.ID) == userData)
				total += userData.Points;
		return total;
	}

	/// <summary>
	/// The ID of the chapter's first level with no record, its last level when all have one, and 0
	/// for no chapter.
	/// </summary>
	public int GetLevelReached(ChapterData chapter) {
		if(chapter == null || chapter.LevelDataList.Count == 0)
			return 0;

		foreach(LevelData level in chapter.LevelDataList) {
			if(GetUserData(level.ID) == null)
				return level.ID;
		}
		return chapter.LevelDataList[chapter.LevelDataList.Count - 1].ID;
	}
}
