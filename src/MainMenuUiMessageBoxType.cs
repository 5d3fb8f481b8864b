public enum MainMenuUiMessageBoxType {
	Message,
	/// <summary>
	/// This type also shows the Cancel button, which runs the cancel action.
	/// </summary>
	MessageChoose
}
