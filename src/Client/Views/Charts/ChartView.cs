/*
 * Base for chart components that redraw from an IChartDataSource. Setting DataSource moves the
 * OnUpdated subscription from the old source to the new one and redraws at once when the new
 * source is non-null. The generic subclass casts the source to IChartDataSource<T> and hands its
 * samples to the typed OnDataUpdated overload.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Aftermath.Client.Views.Charts
{
    [DisallowMultipleComponent]
    public abstract class ChartView : MonoBehaviour
    {
        private IChartDataSource _dataSource;

        public IChartDataSource DataSource
        {
            get
            {
                return _dataSource;
            }

            set
            {
                // Reassigning the same source is ignored, so the handler is never subscribed twice
                // to one source.
                if (!ReferenceEquals(_dataSource, value))
                {
                    if (_dataSource != null)
                    {
                        _dataSource.OnUpdated -= OnDataUpdated;
                    }

                    _dataSource = value;

                    if (_dataSource != null)
                    {
                        _dataSource.OnUpdated += OnDataUpdated;
                    }

                    // Setting the source to null unsubscribes without redrawing, so the chart
                    // keeps its last drawing.
                    OnDataSourceChanged();
                }
            }
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        protected abstract void OnDataUpdated();

        private void OnDataSourceChanged()
        {
            if (_dataSource != null)
            {
                OnDataUpdated();
            }
        }
    }

    [DisallowMultipleComponent]
    public abstract class ChartView<T> : ChartView
    {
        private readonly T[] _empty = new T[0];

        protected sealed override void OnDataUpdated()
        {
            // The explicit cast throws if the assigned source does not implement
            // IChartDataSource<T>.
            var dataSource = (IChartDataSource<T>)DataSource;
            OnDataUpdated(dataSource != null ? dataSource.Samples : _empty);
        }

        protected abstract void OnDataUpdated(IEnumerable<T> samples);
    }
}
