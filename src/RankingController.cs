using UnityEngine;

/// <summary>
/// Controller type of the Ranking scene, which GameController never loads (it sends Ranking to MainMenu).
/// </summary>
public class RankingController : MonoBehaviour, IController {
	public void GameUpdate() {
	}
}
