/*
 * Lets loaders answer a callback in a single call without checking it for null; each overload
 * wraps either success or an error into the response type that the callback takes.
 */
using System;
using ZENRIVAN.Common.Responses;

namespace ZENRIVAN.ResourceSystem.Infrastructure
{
    /// <summary>
    /// Null-safe answers to the resource system's response callbacks.
    /// </summary>
    public static class OnResponseExtensions
    {
        /// <summary>
        /// Success with no payload; nothing happens when no callback was given.
        /// </summary>
        public static void Call(this OnResponse onResponse)
        {
            if (onResponse != null)
                onResponse(new SimpleResponse());
        }

        public static void Call(this OnResponse onResponse, Exception error)
        {
            if (onResponse != null)
                onResponse(new SimpleResponse(error));
        }

        /// <summary>
        /// Success carrying the loaded object.
        /// </summary>
        public static void Call<TObject>(this OnResponse<TObject> onResponse, TObject obj)
        {
            if (onResponse != null)
                onResponse(new ObjectResponse<TObject>(obj));
        }

        public static void Call<TObject>(this OnResponse<TObject> onResponse, Exception error)
        {
            if (onResponse != null)
                onResponse(new ObjectResponse<TObject>(error));
        }
    }
}
