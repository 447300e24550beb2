/// <summary>
/// Pairs an achievement slot index with the decimal threshold that unlocks it.
/// </summary>
public struct Achievement {
	public int index;
	public decimal threshold;

	public Achievement (int _index, decimal _threshold) {
		index = _index;
		threshold = _threshold;
	}
}
