namespace SymeBex.Communicators
{
    using System;

    using SymeBex.Communicators.EventArgsLib;
    using SymeBex.Communicators.Interfaces;

    /// <summary>
    /// The Addressable class provides a IAddressable implementation that can be used for the most IAddressable classes.
    /// </summary>
    public class Addressable : IAddressable
    {
        private string address;

        public event EventHandler<StringChangedEventArgs> AddressChanged;

        /// <summary>
        /// The address that's used to identify a unique communicator. 
        /// </summary>
        public string Address
        {
            get
            {
                return this.address;
            }

            set
            {
                // Only a real change stores the value and raises AddressChanged, so setting the
                // same address twice raises nothing.
                if (this.address != value)
                {
                    this.address = value;
                    if (this.AddressChanged != null)
                    {
                        // Handlers receive the newly stored address; the previous value is not
                        // passed on.
                        this.AddressChanged(this, new StringChangedEventArgs(this.address));
                    }
                }
            }
        }
    }
}
