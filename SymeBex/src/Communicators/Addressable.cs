/*
 * Holds a string address and raises AddressChanged with the new value each time a different
 * address is assigned; assigning an equal string leaves the field as it is and raises nothing.
 */
using SymeBex.Communicators.EventArgsLib;
using SymeBex.Communicators.Interfaces;
using System;

namespace SymeBex.Communicators
{
    public class Addressable : IAddressable
    {
        #region Events
        public event EventHandler<StringChangedEventArgs> AddressChanged;
        #endregion
        #region Properties
        #region Address
        string address;
        public string Address
        {
            get
            {
                return address;
            }
            set
            {
                // The comparison is string equality, so re-assigning the same text raises nothing,
                // while null to empty counts as a change.
                if (address != value)
                {
                    address = value;
                    if (AddressChanged != null)
                        AddressChanged(this, new StringChangedEventArgs(address));
                }
            }
        }
        #endregion
        #endregion
        #region Constructors
        public Addressable() : base() { }
        #endregion
    }
}
