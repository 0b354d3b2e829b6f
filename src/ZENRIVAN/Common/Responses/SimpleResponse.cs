/*
 * A response with no error is a success, and HasErrors and Success always give opposite answers
 * because both come from whether Error is null.
 */
using System;

namespace ZENRIVAN.Common.Responses
{
    /// <summary>
    /// Outcome of an asynchronous operation: success, or the exception it failed with.
    /// </summary>
    public class SimpleResponse
    {
        public SimpleResponse()
        {
        }

        public SimpleResponse(Exception error)
        {
            Error = error;
        }

        public Exception Error { get; private set; }

        public bool HasErrors
        {
            get { return Error != null; }
        }

        public bool Success
        {
            get { return Error == null; }
        }

        public override string ToString()
        {
            // For a generic subclass, GetType().Name carries the arity, as in "ObjectResponse`1:
            // success".
            return HasErrors ? string.Format("{0}: {1}", GetType().Name, Error.Message) : GetType().Name + ": success";
        }
    }
}
