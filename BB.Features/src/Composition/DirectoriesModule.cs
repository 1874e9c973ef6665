/*
 * Registers two keyed IDirectory services, "Settings" and "Payments". Each is built on resolve as
 * a subdirectory of the game directory taken from the registered Directories.
 */
using BB.Features.Composition.Infra;
using Core.Storage;
using Ioc;

using BB.Assets;

namespace BB.Features.Composition
{
    public class DirectoriesModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.RegisterDelegate<IDirectory>(r => r.Resolve<Directories>().Game.Subdirectory("Settings")).Keyed("Settings");
            container.RegisterDelegate<IDirectory>(r => r.Resolve<Directories>().Game.Subdirectory("Payments")).Keyed("Payments");
        }
    }
}
