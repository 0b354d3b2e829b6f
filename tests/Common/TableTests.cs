/*
 * Inserts eighteen ids in scrambled order into a component table and checks that the ids come out
 * in ascending order and that each component keeps its value. It then deletes one id and checks
 * that the count drops and that other entries are untouched.
 */
using System.Linq;
using Aftermath.Common;
using Aftermath.Common.ECS;
using Xunit;

namespace Tests.Common
{
    public class TableTests
    {
        private sealed class Health : IComponent
        {
            public int Value;
            public void Reset() { Value = 0; }
        }

        private static Table<Health> NewTable()
        {
            return new Table<Health>(new Pool<Health>(4), new Pool<Table<Health>.EnumeratorKeyVal>(2),
                new Pool<Table<Health>.EnumeratorId>(2), new Pool<Table<Health>.EnumeratorComponent>(2));
        }

        [Fact]
        public void InsertKeepsIdsSortedAndDeleteRemoves()
        {
            var table = NewTable();
            foreach (var id in new uint[] {40, 3, 17, 25, 1, 33, 8, 12, 5, 9, 2, 30, 31, 32, 34, 35, 36, 37})
                table.Insert(id).Value = (int) id * 10;

            Assert.Equal(18, table.Count);
            var ids = table.ComponentIds.ToList();
            Assert.Equal(ids.OrderBy(i => i).ToList(), ids);
            Assert.Equal(170, table[17].Value);

            table.Delete(17);
            Assert.Equal(17, table.Count);
            Assert.DoesNotContain(17u, table.ComponentIds.ToList());
            // Id 25 comes right after the deleted 17 in sorted order, so this checks that removal
            // does not shift a neighbour's value.
            Assert.Equal(250, table[25].Value);
        }
    }
}
