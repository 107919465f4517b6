/// <summary>
/// Three trajectory kinds, valued 0, 1 and 2 in declaration order.
/// </summary>
public enum TrajectoryType {
	liftOffTrajectory,
	orbitTrajectory,
	landingTrajectory
}
