/*
 * Base for client models wrapping a raw message. Assigning a different raw object stores it and
 * calls Update, so subclasses rebuild derived data there.
 */
using Google.Protobuf;

namespace Aftermath.Client.Models
{
    public abstract class ModelInfo<TRawInfo> where TRawInfo : class
    {
        private TRawInfo _rawInfo;

        public TRawInfo RawInfo
        {
            get { return _rawInfo; }
            set
            {
                // Compares references, so setting the same object again skips Update. Setting null
                // after a value still runs Update.
                if (_rawInfo != value)
                {
                    _rawInfo = value;
                    Update();
                }
            }
        }

        protected abstract void Update();
    }
}
