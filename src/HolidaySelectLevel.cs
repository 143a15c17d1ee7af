using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holiday (Christmas) scene: the level select of the holiday chapter, levels 901 to 903. Rating and
/// liking unlock them (the holiday button), not the purchase.
/// </summary>
public class HolidaySelectLevel : LevelSelectController {
	protected override void Report() {
		GameController.Instance.ReportController(this);
	}

	protected override List<ChapterData> Chapters() {
		return GameController.Instance.GameDataManager.ChapterDataList.FindAll(x => x.LevelDataList.Exists(level => level.ID >= 901));
	}

	protected override bool IsShutUntilPurchased(LevelData level) {
		return false;
	}
}
