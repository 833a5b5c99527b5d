using System.Collections.Generic;
using System.Linq;
using SymeBex.Settings.Interfaces;
using System.Reflection;

namespace SymeBex.Settings
{
    /// <summary>
    /// Saves and loads the <see cref="Saveable"/> properties of an object.
    /// </summary>
    public class SoldeNiaPropertySettings
    {
        private ISettingsService settings;
        private object saveableClass;

        /// <summary>
        /// Initializes a new instance of the <see cref="SoldeNiaPropertySettings"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="saveableClass">The saveable class.</param>
        /// <param name="settings">The settings.</param>
        public SoldeNiaPropertySettings(int id, object saveableClass, ISettingsService settings)
            : this(id.ToString(), saveableClass, settings)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SoldeNiaPropertySettings"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="saveableClass">The saveable class.</param>
        /// <param name="settings">The settings.</param>
        public SoldeNiaPropertySettings(string id, object saveableClass, ISettingsService settings)
            : this(saveableClass, settings)
        {
            // A null id throws NullReferenceException here.
            ID = id.ToString();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SoldeNiaPropertySettings"/> class.
        /// </summary>
        /// <param name="saveableClass">The saveable class.</param>
        /// <param name="settings">The settings.</param>
        public SoldeNiaPropertySettings(object saveableClass, ISettingsService settings)
        {
            this.saveableClass = saveableClass;
            this.settings = settings;
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Saves the settings.
        /// </summary>
        public void SaveSettings()
        {
            // Only public instance properties are considered, and the attribute lookup includes
            // inherited attributes.
            foreach (var property in saveableClass.GetType().GetProperties().
                Where(p => p.
                    GetCustomAttributes(true).
                    OfType<Saveable>().
                    Any()))
            {
                var value = property.GetValue(saveableClass, null);
                // Null values are skipped, so the stored value stays as it was.
                if (value != null)
                {
                    // The key is the property name plus ID, e.g. "Depth" with ID "3" gives
                    // "Depth3". The type attribute holds the runtime type name, e.g.
                    // "System.Int32".
                    settings.Update(property.Name + ((ID != null) ? ID : ""), value.ToString(),
                        new Dictionary<string, string>
                        { 
                            { "type", value.GetType().ToString() } 
                        });
                }
            }
        }

        /// <summary>
        /// Loads the settings.
        /// </summary>
        public void LoadSettings()
        {
            foreach (var property in saveableClass.GetType().GetProperties().
                Where(p => p.
                    GetCustomAttributes(true).
                    OfType<Saveable>().
                    Any()))
            {
                // The current value is the starting point that LoadProperty may replace. If
                // settings is not a SubCXDoc, the as cast yields null and the call throws
                // NullReferenceException.
                var value = property.GetValue(saveableClass, null);

                (settings as SubCXDoc).LoadProperty(property.Name + ((ID != null) ? ID : ""), ref value);

                // A null result leaves the property unchanged.
                if (value != null)
                {
                    // SetValue throws ArgumentException for a property without a setter or a value
                    // of the wrong type.
                    property.SetValue(saveableClass, value, null);
                }
            }
        }
    }
}
