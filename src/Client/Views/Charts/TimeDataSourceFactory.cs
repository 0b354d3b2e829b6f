/*
 * Zenject factory through which the container creates TimeDataSource instances.
 */
using Zenject;

namespace Aftermath.Client.Views.Charts
{
    public class TimeDataSourceFactory : Factory<TimeDataSource>
    {
    }
}
