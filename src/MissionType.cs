/// <summary>
/// Orbit and Landing; MAX_MISSION_TYPE equals 2, the count of the types before it.
/// </summary>
public enum MissionType {
	Orbit,
	Landing,
	MAX_MISSION_TYPE
}
