/*
 * Plain holder for LeadTime and StateMissCount values, with no behavior.
 */
namespace Aftermath.Client.GamePlay.Models {
    public sealed class BadNetworkModel {
        public int LeadTime;
        public int StateMissCount;
    }
}
