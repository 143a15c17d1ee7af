/// <summary>
/// One level of the data file; the medal limits are per cent of the level's maximum points.
/// </summary>
public class LevelData {
	public int ID { get; set; }
	public string Music { get; set; }
	public int MinBronze { get; set; }
	public int MinSilver { get; set; }
	public int MinGold { get; set; }
}
