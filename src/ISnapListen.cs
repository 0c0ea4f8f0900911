/// <summary>
/// Told by SnapScrollView the page index it moved to.
/// </summary>
public interface ISnapListen {
	void OnListen(int idx);
}
