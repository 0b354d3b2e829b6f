/*
 * Event arguments carrying an error message and an optional exception; the one-argument
 * constructor leaves Exception null.
 */
using System;

namespace Aftermath.Client.Services.Network
{
	public sealed class ErrorEventArgs : EventArgs
	{
		public ErrorEventArgs(string message) : this(message, null)
		{
		}

		public ErrorEventArgs(string message, Exception exception)
		{
			Message = message;
			Exception = exception;
		}

		public Exception Exception { get; private set; }
		public string Message { get; private set; }
	}
}
