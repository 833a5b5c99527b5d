/*
 * Contract for anything that exposes a read-only help string.
 */
namespace SymeBex.Messaging.Interfaces
{
    public interface IHelpProvider
    {
        string Help { get; }
    }
}
