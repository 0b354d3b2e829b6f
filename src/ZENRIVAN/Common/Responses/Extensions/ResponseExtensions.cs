/*
 * Extension methods that build a SimpleResponse or an ObjectResponse and pass it to a callback,
 * doing nothing when the callback is null, so callers can answer an optional callback in one call.
 */
using System;

namespace ZENRIVAN.Common.Responses.Extensions
{
    /// <summary>
    /// Null-safe ways to answer a response callback with a success, an object or an error.
    /// </summary>
    public static class ResponseExtensions
    {
        public static void Call(this Action<SimpleResponse> onResponse)
        {
            if (onResponse != null)
                onResponse(new SimpleResponse());
        }

        /// <summary>
        /// A null error yields a success response, since HasErrors only checks whether Error is
        /// null.
        /// </summary>
        public static void Call(this Action<SimpleResponse> onResponse, Exception error)
        {
            if (onResponse != null)
                onResponse(new SimpleResponse(error));
        }

        public static void Call<TObject>(this Action<ObjectResponse<TObject>> onResponse, TObject obj)
        {
            if (onResponse != null)
                onResponse(new ObjectResponse<TObject>(obj));
        }

        public static void Call<TObject>(this Action<ObjectResponse<TObject>> onResponse, Exception error)
        {
            if (onResponse != null)
                onResponse(new ObjectResponse<TObject>(error));
        }
    }
}
