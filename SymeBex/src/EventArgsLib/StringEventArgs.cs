using System;

namespace SymeBex.EventArgsLib
{
    /// <summary>
    /// Holds an argument of type string
    /// </summary>
    public class StringEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StringEventArgs"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        public StringEventArgs(string text)
        {
            // Text has a public setter, so a handler can change the value that later handlers and
            // the raiser then see.
            Text = text;
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text { get; set; }
    }
}
