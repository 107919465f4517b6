/// <summary>
/// Four warp states, valued 0 to 3 in declaration order.
/// </summary>
public enum WarpState {
	Warp_Off,
	Warp_Starting,
	Warp_On,
	Warp_Stopping,
	/// <summary>
	/// Alias of Warp_Off (0), so the two compare equal and a switch cannot have a case for both.
	/// </summary>
	Normal = Warp_Off
}
