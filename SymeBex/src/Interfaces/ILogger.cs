/*
 * Contract that takes one string at a time to log.
 */
namespace SymeBex.Interfaces
{
    public interface ILogger
    {
        void Log(string data);
    }
}
