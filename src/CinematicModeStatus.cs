public enum CinematicModeStatus {
	Inactive,
	Active,
	Full,
	Off = Inactive,
	OFF = Inactive,
	CinematicCamera = Full
}
