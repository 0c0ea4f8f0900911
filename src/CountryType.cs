/// <summary>
/// None is 0, so (int)type - 1 indexes per-language arrays.
/// </summary>
public enum CountryType {
	None,
	Korean,
	English,
	Japanese,
	SimpleChniese,
	TraditionalChniese
}
