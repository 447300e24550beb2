/// <summary>
/// What a ball gives when taken: a power-up of the rate, or bonus points.
/// </summary>
public enum BONUS_KIND {
	POW,
	BONUS
}
