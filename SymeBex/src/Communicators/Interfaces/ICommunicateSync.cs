/*
 * Awaitable sends that return a string, optionally with an int wait time.
 */
using System.Threading.Tasks;

namespace SymeBex.Communicators.Interfaces
{
    public interface ICommunicateSync
    {        
        Task<string> SendSync(string data);
        Task<string> SendSync(string data, int waitTime);
    }
}
