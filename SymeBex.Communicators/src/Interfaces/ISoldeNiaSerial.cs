/*
 * Declares the serial communicator interface as the union of ICommunicator and
 * ISerialCommunicator, plus the read and write mode choices that SoldeNiaSerial switches on.
 */
using System.IO.Ports;
using System.Management;
using SymeBex;
using SymeBex.Communicators.Interfaces;
using SymeBex.Communicators.EventArgsLib;
using SymeBex.Helpers;
using SymeBex.Messaging.Interfaces;

namespace SymeBex.Communicators.Interfaces{
    public partial interface ISoldeNiaSerial : ICommunicator, ISerialCommunicator { }

}

namespace SymeBex.Communicators{

    public enum ReadModes : byte { ReadLine, ReadExisting, ReadTo }

    public enum WriteModes : byte {Write, WriteLine}

}
