/*
 * Immutable pair of a tag and its description, fixed at construction.
 */
namespace SymeBex.NorreTro.Models
{
    public class Tags
    {
        public Tags(string tag, string description)
        {
            Tag = tag;
            Description = description;
        }

        public string Description { get; }

        public string Tag { get; }
    }
}
