/*
 * Creates the Autofac-backed dependency container that each game run builds.
 */
using Ioc;
using Ioc.Autofac;

namespace BB.App
{
    public static class IocContainerCreator
    {
        public static IContainer Create()
        {
            return new AutofacContainer();
        }
    }
}
