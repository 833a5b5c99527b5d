/*
 * Adds sends that return nothing: a string, a string with a wait time, or one or more
 * string-and-int pairs.
 */
using System;
using System.Collections.Generic;

namespace SymeBex.Communicators.Interfaces
{
	public interface ISendAsync : ISend
	{
		void SendAsync(string data);
		void SendAsync(string data, int waitTime);
		void SendAsync(Tuple<string, int> data);
		void SendAsync(ICollection<Tuple<string, int>> data);
	}
}
