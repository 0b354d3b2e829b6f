/*
 * ECS table contract: delete the entry that has a uint id.
 */
namespace Aftermath.Common.ECS {
    public interface ITable {
        void Delete(uint id);
    }
}
