/*
 * Contract to execute with one object parameter and return an object result.
 */
namespace SymeBex.Helpers
{
    public interface IExecuteWithObjectAndResult
    {
        object ExecuteWithObject(object parameter);
    }
}
