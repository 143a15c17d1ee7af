/// <summary>
/// The studio's games, by their index in AppsData.gamesInfo; ChalkBalls is this game.
/// </summary>
public enum Games {
	BlockTower,
	FarmDays,
	SpaceHopper,
	WordGarden,
	ChalkBalls
}
