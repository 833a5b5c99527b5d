namespace SymeBex.Devices.Cameras
{
    /// <summary>
    /// A Gen2 camera under its own device name "Chimaera", so "[Chimaera]" alternatives match.
    /// </summary>
    public class Chimaera : Gen2
    {
        public Chimaera() : base("Chimaera") { }
    }
}
