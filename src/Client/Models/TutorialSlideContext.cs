/*
 * Bundles the session model and stored hint data passed to tutorial slides. Both are fixed at
 * construction and only readable afterwards.
 */
using Aftermath.Client.GamePlay.Hints;

namespace Aftermath.Client.Models
{
    public class TutorialSlideContext
    {
        public TutorialSlideContext(SessionModel sessionModel, StorageHintData storageHintData)
        {
            SessionModel = sessionModel;
            StorageHintData = storageHintData;
        }

        public SessionModel SessionModel { get; private set; }
        public StorageHintData StorageHintData { get; private set; }
    }
}
