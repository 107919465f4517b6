/// <summary>
/// Eleven ship models, numbered 0 to 10 in declaration order.
/// </summary>
public enum SpaceshipModelType {
	STS,
	FalconHeavy,
	NuclearFerry,
	LewisIonRocket,
	ProjectOrion,
	ProjectDaedalus,
	AntimatterRocket,
	BussardRamjet,
	WarpShip,
	ArtificialSatellite,
	STS_Fuel
}
