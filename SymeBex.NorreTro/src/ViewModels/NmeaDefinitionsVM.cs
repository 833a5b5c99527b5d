using System.Collections.ObjectModel;
using System.Threading.Tasks;
using SoldeNia.Standard.Extensions;
using SoldeNia.Standard.Interfaces;
using SymeBex.Attributes;
using SymeBex.Models;

namespace SymeBex.NorreTro.ViewModels
{
    /// <summary>
    /// Persisted setting that holds the list of navigation-sentence definitions.
    /// </summary>
    public class NmeaDefinitionsVM : ISetting
    {
        [PrimaryKey]
        public int Id { get; set; }

        public Task ApplySettingsAsync(object clone)
        {
            // Replaces the existing definitions with the clone's, so applying the same clone twice
            // leaves one set.
            this.NmeaDefinitions.Clear();
            this.NmeaDefinitions.AddRange(((NmeaDefinitionsVM)clone).NmeaDefinitions);
            return Task.CompletedTask;
        }

        public ObservableCollection<NmeaDefinition> NmeaDefinitions { get;  } = new ObservableCollection<NmeaDefinition>();
    }
}
