/*
 * Compares objects by identity while still hashing with the object's own GetHashCode, with null
 * hashing to 0.
 */
using System.Collections.Generic;

namespace Aftermath.Common.Extensions {
	public class ReferenceEqualityComparer : EqualityComparer<object> {
		public override bool Equals(object x, object y) {
			return ReferenceEquals(x, y);
		}

		public override int GetHashCode(object obj) {
			return obj == null ? 0 : obj.GetHashCode();
		}
	}
}
