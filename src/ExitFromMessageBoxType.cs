public enum ExitFromMessageBoxType {
}
