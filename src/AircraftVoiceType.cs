/// <summary>
/// The cockpit voices; each value is the voice's index in AircraftVoiceComputer.VoicesReference.
/// </summary>
public enum AircraftVoiceType
{
    MISSILE = AircraftVoiceComputer.VOICE_MISSILE,
    LOW_ALTITUDE = AircraftVoiceComputer.VOICE_PULL_UP,
    CAUTION = AircraftVoiceComputer.VOICE_CAUTION,
    KILLED = AircraftVoiceComputer.VOICE_ENEMYDEAD
}
