/// <summary>
/// Three states; Off and CinematicCamera are aliases of Inactive and Full.
/// </summary>
public enum CinematicModeStatus {
	Inactive,
	Active,
	Full,
	Off = Inactive,
	CinematicCamera = Full
}
