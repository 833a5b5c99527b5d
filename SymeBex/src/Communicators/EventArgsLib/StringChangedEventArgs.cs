/*
 * Three event-argument classes, each holding one bool, string or int fixed in its constructor;
 * none keeps a previous value, so handlers receive only the single value passed in.
 */
using System;

namespace SymeBex.Communicators.EventArgsLib
{
    public class BoolChangedEventArgs : EventArgs
    {
        public BoolChangedEventArgs(bool value)
        {
            Value = value;
        }

        public bool Value { get; private set; }
    }

    public class StringChangedEventArgs : EventArgs
    {
        public StringChangedEventArgs(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }

    public class IntChangedEventArgs : EventArgs
    {
        public IntChangedEventArgs(int value)
        {
            Value = value;
        }

        public int Value { get; private set; }
    }
}
