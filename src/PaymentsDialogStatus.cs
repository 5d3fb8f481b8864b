public enum PaymentsDialogStatus
{
	Success,
	Failed,
	Canceled
}
