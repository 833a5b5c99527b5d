using System;

namespace SymeBex.Settings
{
    /// <summary>
    /// Marks a property whose value is saved and loaded with the settings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class Saveable : System.Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Saveable"/> class.
        /// </summary>
        public Saveable()
        {
        }
    }
}
