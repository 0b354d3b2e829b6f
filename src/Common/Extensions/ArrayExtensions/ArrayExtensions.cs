/*
 * Visits every index tuple of an array of any rank: ForEach builds an ArrayTraverse starting at
 * all zeros and passes its Position to the action before each Step. The same int[] is reused and
 * mutated, so callers must copy it to keep it.
 */
using System;

namespace Aftermath.Common.Extensions.ArrayExtensions {
	public static class ArrayExtensions {
		public static void ForEach(this Array array, Action<Array, int[]> action) {
			if (array.LongLength == 0L)
				return;
			ArrayTraverse walker = new ArrayTraverse(array);
			do action(array, walker.Position);
			while (walker.Step());
		}
	}

	internal class ArrayTraverse {
		public int[] Position;
		private int[] maxLengths;

		public ArrayTraverse(Array array) {
			maxLengths = new int[array.Rank];
			for (int i = 0; i < array.Rank; ++i) {
				maxLengths[i] = array.GetLength(i) - 1;
			}

			Position = new int[array.Rank];
		}

		/// <summary>
		/// Advances like an odometer with dimension 0 fastest; for a 2x3 array the order is
		/// [0,0],[1,0],[0,1],[1,1],[0,2],[1,2], then false.
		/// </summary>
		public bool Step() {
			for (int i = 0; i < Position.Length; ++i) {
				if (Position[i] < maxLengths[i]) {
					Position[i]++;
					for (int j = 0; j < i; j++) {
						Position[j] = 0;
					}

					return true;
				}
			}

			return false;
		}
	}
}
