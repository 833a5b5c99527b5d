/*
 * Builds the device object for a display name, or returns null when the name is not known.
 */
using System;
using SymeBex.Devices.Cameras;
using SymeBex.Devices.Auxiliary;

namespace SymeBex.Devices
{
    public class DeviceFactory
    {
        public static SoldeNiaDevice GetDevice(string deviceName)
        {
            switch (deviceName)
            {
                case "1Cam Alpha":
                case "1Cam 3D":
                case "1Cam Alpha Plus":
                case "1Cam Lite":
                case "Sculpin":
                    // Spaces are removed so the device name matches the bracket form used in
                    // alternatives, e.g. "1Cam Alpha Plus" becomes "1CamAlphaPlus".
                    return new Gen2(deviceName.Replace(" ", ""));
                case "Chimaera":
                    return new Chimaera();
                case "1Cam":
                    throw new NotImplementedException("Need to create Gen1");
                case "Aquorea":
                    return new Aquorea();
                case "Skate":
                    return new Skate();
                case "Sixgill":
                    return new Sixgill();
                default:
                    // Names match exactly and by case; callers must check for null.
                    return null;
            }
        }
    }
}
