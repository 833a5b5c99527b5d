namespace SymeBex.Devices.Cameras
{
    /// <summary>
    /// Uses the parameterless Gen2 constructor, so its device name is "1CamAlpha", not "Chimaera";
    /// "[Chimaera]" alternatives never match.
    /// </summary>
    public class Chimaera : Gen2
    {
    }
}
