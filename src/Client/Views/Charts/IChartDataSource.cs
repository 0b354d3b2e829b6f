/*
 * Chart data: a non-generic update event, and a generic variant that adds typed samples.
 */
using System;
using System.Collections.Generic;

namespace Aftermath.Client.Views.Charts {
    public interface IChartDataSource {
        event Action OnUpdated;
    }

    public interface IChartDataSource<T> : IChartDataSource {
        IEnumerable<T> Samples { get; }
    }
}
