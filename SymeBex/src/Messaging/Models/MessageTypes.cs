using System;

namespace SymeBex.Messaging.Models
{
    //You can add as many items as you would like, but keep the bit shifting order.
    //Sequence (Dec) := 1 2 4 ... Bit shift <<
    [Flags]
    public enum MessageTypes : int
    {
        //!!These bits are used for comparing actions!!
        //1 is pretty much a MessageBox
        //You may add as many other types of messages as you would like
        Default = 1,
        /// <summary>
        /// Each value is its own bit, so types can be combined and tested with bitwise flags; new
        /// values must use the next power of two.
        /// </summary>
        Information = 2,
        Critical = 4,
        Warning = 8,
        Debug = 16,
        Transmit = 32,
        Receive = 64,
        SoldeNiaCommand = 128,
        CameraState = 256,
        Help = 512,
        /// <summary>
        /// The next free value is 2048.
        /// </summary>
        Connection = 1024
    }
}
