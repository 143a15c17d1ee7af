/// <summary>
/// A plain holder for one Active flag that callers can get and set.
/// </summary>
public class InputHelper {
	public bool Active { get; set; }
}
