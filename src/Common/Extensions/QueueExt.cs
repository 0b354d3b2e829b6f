/*
 * Drains a queue by dequeuing and handling items until empty; items enqueued while handling are
 * processed in the same call.
 */
using System;
using System.Collections.Generic;

namespace Aftermath.Common.Extensions {
	public static class QueueExt {
		public static void Pump<T>(this Queue<T> q, Action<T> f) {
			while (q.Count > 0) {
				f(q.Dequeue());
			}
		}

		public static void Pump(this Queue<Action> q) {
			while (q.Count > 0) {
				q.Dequeue()();
			}
		}
	}
}
