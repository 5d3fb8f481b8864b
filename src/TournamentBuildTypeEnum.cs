public enum TournamentBuildTypeEnum
{
	Normal
}
