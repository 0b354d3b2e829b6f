/*
 * Keeps entities in two parallel arrays sorted by id, so lookup and creation both binary-search
 * the first _entityCount ids.
 */
using Aftermath.Common.Extensions;

namespace Aftermath.Common.WorldState
{
    public sealed partial class TableSet
    {
        public Entity this[uint id]
        {
            get
            {
                int index = _entityIds.BinarySearch(_entityCount, id);

                // A negative search result means no entity holds this id, so the indexer returns
                // null.
                if (index < 0)
                    return null;

                return _entityData[index];
            }
        }

        public Entity CreateEntity()
        {
            // Takes the current NextId, then increments it; if that id already exists, the
            // existing entity comes back.
            return CreateEntity(NextId++);
        }

        public Entity CreateEntity(uint id)
        {
            int index = _entityIds.BinarySearch(_entityCount, id);

            if (index >= 0)
                return _entityData[index];

            // Complementing the negative result gives the insertion point that keeps ids sorted.
            index = ~index;

            if (_entityCount == _entityIds.Length)
            {
                // Get new larger array.
                var oldIds = _entityIds;
                var oldData = _entityData;

                // Capacity grows by 16 slots, so a full 16-slot array becomes 32.
                _entityIds = new uint[_entityCount + 16];
                _entityData = new Entity[_entityCount + 16];

                // Copy previous data and add new entry.
                System.Buffer.BlockCopy(oldIds, 0, _entityIds, 0, index * 4);
                // BlockCopy counts bytes, hence four per uint; entries from index onward move one
                // slot right, leaving index free.
                System.Buffer.BlockCopy(oldIds, index * 4, _entityIds, (index + 1) * 4, (_entityCount - index) * 4);
                System.Array.Copy(oldData, _entityData, index);
                System.Array.Copy(oldData, index, _entityData, index + 1, _entityCount - index);
            }
            else
            {
                // Spare capacity lets the tail shift right in place.
                System.Buffer.BlockCopy(_entityIds, index * 4, _entityIds, (index + 1) * 4, (_entityCount - index) * 4);
                System.Array.Copy(_entityData, index, _entityData, index + 1, _entityCount - index);
            }

            var newEntity = _pools.Entity.Get();
            newEntity.TableSet = this;
            newEntity.Id = id;

            _entityIds[index] = id;
            _entityData[index] = newEntity;
            _entityCount++;

            return newEntity;
        }
    }
}
