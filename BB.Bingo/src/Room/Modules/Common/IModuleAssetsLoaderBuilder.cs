/*
 * Fluent builder for a module's asset loader. Each For or With method returns the builder so calls
 * can chain, and Build ends the chain with an ILoader.
 */
using System.Collections.Generic;
using BB.Bingo.Common.Interfaces;

namespace BB.Bingo.Room.Modules.Common
{
    public interface IModuleAssetsLoaderBuilder
    {
        IModuleAssetsLoaderBuilder ForModule(string id);
        IModuleAssetsLoaderBuilder WithOptionalBundles(IReadOnlyCollection<string> ids);
        IModuleAssetsLoaderBuilder WithMandatoryBundles(IReadOnlyCollection<string> ids);
        IModuleAssetsLoaderBuilder WithBundlesContainer(object obj);

        ILoader Build();
    }
}
