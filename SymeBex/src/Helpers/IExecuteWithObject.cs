/*
 * Contract to execute with an object parameter, expose a target and mark for deletion.
 */
namespace SymeBex.Helpers
{
    public interface IExecuteWithObject
    {
        object Target { get; }

        void ExecuteWithObject(object parameter);

        void MarkForDeletion();
    }
}
