/// <summary>
/// A scene's controller; GameController forwards its Update to the one that reported last.
/// </summary>
public interface IController {
	void GameUpdate();
}
