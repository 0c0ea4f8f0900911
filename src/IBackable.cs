/// <summary>
/// A screen that the back key reaches through BackKeyManager.
/// </summary>
public interface IBackable {
	void OnBack();
}
