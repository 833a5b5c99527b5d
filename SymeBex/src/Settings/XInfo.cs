using System.Collections.Generic;

namespace SymeBex.Settings
{
    /// <summary>
    /// Provides value and attributes for the node.
    /// </summary>
    public class XInfo
    {
        /// <summary>
        /// Both initial values are always replaced by the constructor, so a null argument gives a
        /// null property.
        /// </summary>
        private Dictionary<string, string> attributes = new Dictionary<string, string>();
        private string value = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="XInfo"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="attributes">The attributes.</param>
        public XInfo(string value, Dictionary<string, string> attributes)
        {
            this.value = value;
            // The caller's dictionary is stored, not copied, so the caller's later changes show
            // through Attributes.
            this.attributes = attributes;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public string Value
        {
            get { return value; }
        }

        /// <summary>
        /// Gets the attributes.
        /// </summary>
        public Dictionary<string, string> Attributes
        {
            get { return attributes; }
        }
    }
}
