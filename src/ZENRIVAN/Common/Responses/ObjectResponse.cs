using System;

namespace ZENRIVAN.Common.Responses
{
    /// <summary>
    /// Response that carries the loaded object on success.
    /// </summary>
    public class ObjectResponse<TObject> : SimpleResponse
    {
        public ObjectResponse(TObject obj)
        {
            Object = obj;
        }

        public ObjectResponse(Exception error) : base(error)
        {
        }

        public TObject Object { get; private set; }
    }
}
