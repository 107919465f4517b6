/// <summary>
/// None is 0, and L1 to L5 take the values 1 to 5.
/// </summary>
public enum LagrangePoint {
	None,
	L1,
	L2,
	L3,
	L4,
	L5
}
