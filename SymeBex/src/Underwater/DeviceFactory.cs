/*
 * Maps a display name to a new device instance: six camera names share Gen2, and each auxiliary
 * name and Sixgill gets its own type. "1Cam" throws NotImplementedException.
 */
using SymeBex.Underwater.Auxiliary;
using SymeBex.Underwater.Cameras;
using System;

namespace SymeBex.Underwater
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
                case "Chimaera":
                    // Spaces are stripped, so "1Cam Alpha Plus" becomes the device name
                    // "1CamAlphaPlus".
                    return new SymeBex.Underwater.Cameras.Gen2(deviceName.Replace(" ", ""));

                case "1Cam":
                    throw new NotImplementedException("Need to create Gen1");

                case "Aquorea":
                    return new SymeBex.Underwater.Auxiliary.Aquorea();

                case "Skate":
                    return new SymeBex.Underwater.Auxiliary.Skate();

                case "Sixgill":
                    return new SymeBex.Underwater.Cameras.Sixgill();
            }

            // Names must match exactly, case included; any other name returns null.
            return null;
        }
    }
}
