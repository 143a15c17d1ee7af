/*
 * Parses the LevelData text into levels, kept in one flat list in file order and grouped into
 * chapters by the first column; each ReadData call replaces both lists.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads the level data file (Resources/LevelData): one level a line, as
/// chapter;ID;music;bronze;silver;gold, lines starting with # skipped.
/// </summary>
public class GameDataManager {
	public List<LevelData> LevelDataList { get; private set; }
	public List<ChapterData> ChapterDataList { get; private set; }

	public void ReadData() {
		LevelDataList = new List<LevelData>();
		ChapterDataList = new List<ChapterData>();

		foreach(string line in Resources.Load<TextAsset>("LevelData").text.Split('\n')) {
			// Trim drops a trailing carriage return; rows under six cells, like blank lines, are
			// skipped.
			string[] cells = line.Trim().Split(';');
			if(cells.Length < 6 || cells[0].StartsWith("#"))
				continue;

			int chapterId = int.Parse(cells[0]);
			LevelData level = new LevelData { ID = int.Parse(cells[1]), Music = cells[2], MinBronze = int.Parse(cells[3]), MinSilver = int.Parse(cells[4]), MinGold = int.Parse(cells[5]) };
			// A chapter is created at its ID's first row; later rows with that ID join it.
			ChapterData chapter = ChapterDataList.Find(x => x.ID == chapterId);
			if(chapter == null) {
				chapter = new ChapterData(chapterId, new List<LevelData>());
				ChapterDataList.Add(chapter);
			}
			chapter.LevelDataList.Add(level);
			LevelDataList.Add(level);
		}
	}
}
