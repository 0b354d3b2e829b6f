/*
 * Constructs the TableSet packer and gives it a NaiveFullPack shortcut that forwards to the
 * overload taking statistics.
 */
using System.Collections.Generic;
using Aftermath.Common.Packer;

namespace Aftermath.Common.WorldState
{
	public sealed partial class TableSet
	{
		public sealed partial class Packer
		{
			private TableSet.Packer.Stats dummyStat;
			private int _entityBits;
			private List<uint> _addIds = new List<uint>();
			private List<int> _delIndices = new List<int>();
			private List<int> _updIndices = new List<int>();
			public Packer()
			{

			}
			public static void AddStrings(TableSet ts, StringIntMap stringIntMap)
			{
			}
			public void NaiveFullPack(TableSet ts, BitPacker p, StringIntMap stringIntMap = null)
			{
				// Passing dummyStat by ref lets callers skip supplying statistics; anything the
				// overload records ends up in this field.
				this.NaiveFullPack(ts, p, ref this.dummyStat, stringIntMap);
			}
		}
	}
}
