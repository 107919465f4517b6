/// <summary>
/// Seven flight stages; NotFlying is 0, so it is the default value.
/// </summary>
public enum FlightPhase {
	NotFlying,
	LiftOff,
	EnterOrbit,
	Transit,
	Capture,
	Landing,
	Cruise
}
