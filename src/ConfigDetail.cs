/// <summary>
/// Three detail levels, numbered 0 to 2 from Low to High.
/// </summary>
public enum ConfigDetail {
	Low,
	Medium,
	High
}
