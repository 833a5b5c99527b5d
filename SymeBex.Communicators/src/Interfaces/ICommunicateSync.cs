/*
 * Sends data and yields a string result through a task, optionally with a wait time.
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
