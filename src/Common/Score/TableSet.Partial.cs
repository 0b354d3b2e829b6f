/*
 * Declares working state for the nested packer: an entity bit width plus lists of added ids,
 * deleted indices and updated indices.
 */
using System.Collections.Generic;
using Aftermath.Common.ECS;
using Aftermath.Common.Packer;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.Score
{
	public partial class TableSet
	{
		public sealed partial class Packer
		{
			private int _entityBits;
			private List<uint> _addIds = new List<uint>();
			private List<int> _delIndices = new List<int>();
			private List<int> _updIndices = new List<int>();
		}
	}
}
