// Stand-in for Zenject's Installer<...>: static Install builds the installer in the container,
// its arguments filling the constructor parameters, and runs InstallBindings.
using System.Collections.Generic;

namespace Zenject
{
    public abstract class Installer<TDerived> : InstallerBase where TDerived : Installer<TDerived>
    {
        public static void Install(DiContainer container)
        {
            container.InstallWithArgs(typeof(TDerived), null);
        }
    }

    public abstract class Installer<TParam1, TDerived> : InstallerBase where TDerived : Installer<TParam1, TDerived>
    {
        public static void Install(DiContainer container, TParam1 param1)
        {
            container.InstallWithArgs(typeof(TDerived), new List<TypeValuePair> {new TypeValuePair(typeof(TParam1), param1)});
        }
    }

    public abstract class Installer<TParam1, TParam2, TDerived> : InstallerBase where TDerived : Installer<TParam1, TParam2, TDerived>
    {
        public static void Install(DiContainer container, TParam1 param1, TParam2 param2)
        {
            container.InstallWithArgs(typeof(TDerived), new List<TypeValuePair>
            {
                new TypeValuePair(typeof(TParam1), param1),
                new TypeValuePair(typeof(TParam2), param2)
            });
        }
    }

    public abstract class Installer<TParam1, TParam2, TParam3, TDerived> : InstallerBase
        where TDerived : Installer<TParam1, TParam2, TParam3, TDerived>
    {
        public static void Install(DiContainer container, TParam1 param1, TParam2 param2, TParam3 param3)
        {
            container.InstallWithArgs(typeof(TDerived), new List<TypeValuePair>
            {
                new TypeValuePair(typeof(TParam1), param1),
                new TypeValuePair(typeof(TParam2), param2),
                new TypeValuePair(typeof(TParam3), param3)
            });
        }
    }
}
