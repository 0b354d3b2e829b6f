/*
 * Completion callbacks: a plain outcome, or one carrying a loaded object.
 */
using ZENRIVAN.Common.Responses;

namespace ZENRIVAN.ResourceSystem.Infrastructure
{
    public delegate void OnResponse(SimpleResponse response);

    public delegate void OnResponse<TObject>(ObjectResponse<TObject> response);
}
