public enum MissionStatusType
{
	INPROGRESS,
	COMPLETED
}
