public enum ObserverCameraType
{
	STANDART,
	ANIMATION,
	KILLCAMERA
}
