/// <summary>
/// Nose directions for free flight; turnFreeFlight leaves the heading unchanged for Locked.
/// </summary>
public enum FreeFlightDirection {
	Unlocked,
	Locked,
	Forward,
	Backward,
	Clockwise,
	CounterClockwise,
	Inward,
	Outward,
	Normal,
	Antinormal
}
