/// <summary>
/// Base of the data rows that an InfiniteScrollView shows through its recycled IsvViewObj rows.
/// </summary>
public class IsvDataObj {
	public virtual void Uninit() {
	}
}
