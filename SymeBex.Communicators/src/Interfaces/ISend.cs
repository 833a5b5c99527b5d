/*
 * Contract for a sender exposing Prepend and Append strings, an in-progress flag with change,
 * progress and completion events, and a Send that returns success.
 */
using SymeBex.Communicators.EventArgsLib;
using System;
using System.ComponentModel;

namespace SymeBex.Communicators.Interfaces
{
	public interface ISend
	{
		event EventHandler<SendingEventArgs> 		IsSendingChanged;
		event EventHandler<DataSentEventArgs>		DataSent;
		event EventHandler<ProgressChangedEventArgs> SendingProgressChanged;

		bool IsSending { get; }

		string Append { get; set; }
		string Prepend { get; set; }

		bool Send(string data);
	}
}
