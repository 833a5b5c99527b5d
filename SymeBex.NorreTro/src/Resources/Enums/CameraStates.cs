namespace SymeBex.NorreTro.Resources.Enums
{
    /// <summary>
    /// The states a camera reports. Standby is the idle state in which a recording can be started.
    /// Unknown comes first, so a state not yet read is Unknown.
    /// </summary>
    public enum CameraStates
    {
        Unknown,
        Standby,
        Recording,
        Photo,
        Waiting4Record,
        Review,
        USB,
        PowerOff,
        Busy,
        FocusLock,
        NoConnection
    }
}
