public enum SocialNetworkStatus
{
	NotInitialized,
	Initializing,
	Initialized,
	NotSupported
}
