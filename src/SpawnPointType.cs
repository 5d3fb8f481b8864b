public enum SpawnPointType
{
	WATER,
	AIR
}
