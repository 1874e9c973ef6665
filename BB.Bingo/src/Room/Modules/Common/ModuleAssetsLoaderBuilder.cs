/*
 * Mutable builder that gathers a module id and its mandatory and optional bundle ids, then turns
 * them into a ModuleAssetsLoader. The bundle lists only grow: every With call appends, so repeated
 * or overlapping calls leave duplicate ids, and those are downloaded again. Build hands these same
 * List instances to the loader, so ids added through the builder after Build also reach that
 * loader.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Features.Resources.Remote.Commands;
using JetBrains.Annotations;

namespace BB.Bingo.Room.Modules.Common
{
    public class ModuleAssetsLoaderBuilder : IModuleAssetsLoaderBuilder
    {
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        /// <summary>
        /// Stays "&lt;undefined&gt;" in the loader's log and exception text if ForModule is never
        /// called.
        /// </summary>
        private string _moduleId = "<undefined>";
        private readonly List<string> _optionalBundles = new List<string>();
        private readonly List<string> _mandatoryBundles = new List<string>();

        public ModuleAssetsLoaderBuilder([NotNull] IDownloadRemoteResourceCommand downloadRemoteResourceCommand)
        {
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
        }

        public IModuleAssetsLoaderBuilder ForModule(string id)
        {
            _moduleId = id;

            return this;
        }

        public IModuleAssetsLoaderBuilder WithOptionalBundles([NotNull] IReadOnlyCollection<string> ids)
        {
            _optionalBundles.AddRange(ids);

            return this;
        }

        public IModuleAssetsLoaderBuilder WithMandatoryBundles([NotNull] IReadOnlyCollection<string> ids)
        {
            _mandatoryBundles.AddRange(ids);

            return this;
        }

        /// <summary>
        /// The object may implement either provider interface, both or neither. Each one it
        /// implements adds its ids to the matching list, and neither adds nothing. ToList runs each
        /// provider's enumeration once before the ids are appended.
        /// </summary>
        public IModuleAssetsLoaderBuilder WithBundlesContainer([NotNull] object obj)
        {
            if (obj is IOptionalAssetsBundleIdsProvider optionalBundleIdsProvider)
            {
                List<string> ids = optionalBundleIdsProvider.GetOptionalBundleIds().ToList();

                WithOptionalBundles(ids);
            }

            if (obj is IMandatoryAssetsBundleIdsProvider mandatoryBundleIdsProvider)
            {
                List<string> ids = mandatoryBundleIdsProvider.GetMandatoryBundleIds().ToList();

                WithMandatoryBundles(ids);
            }

            return this;
        }

        public ILoader Build()
        {
            return new ModuleAssetsLoader(_mandatoryBundles, _optionalBundles, _moduleId, _downloadRemoteResourceCommand);
        }
    }
}
