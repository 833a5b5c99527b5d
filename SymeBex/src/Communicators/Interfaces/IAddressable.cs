/*
 * Two contracts: one exposes an address string with a change event; the other extends ISend with
 * address-array add, remove and send-to calls and a DataSentTo event.
 */
using System;
using SymeBex.Communicators.EventArgsLib;
using System.IO.Ports;

namespace SymeBex.Communicators.Interfaces
{
    public interface IAddressable
    {
        event EventHandler<StringChangedEventArgs> AddressChanged;
        string Address { get; set; }
    }

    public interface IAddressableSend : ISend
    {
        event EventHandler<DataSentToEventArgs> DataSentTo;
        void AddAddress(string[] addressArgs);
        void RemoveAddress(string[] addressArgs);
        void SendTo(string data, string[] addressArgs);
    }
}
