public enum SocialAPIStatus
{
	NotInitialized,
	Initializing,
	Initialized,
	NotSupported
}
