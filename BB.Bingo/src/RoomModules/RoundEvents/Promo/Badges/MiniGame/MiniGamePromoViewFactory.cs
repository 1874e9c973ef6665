/*
 * Creates a mini-game promo badge by passing an ordered sequence of candidate asset paths, plus
 * default download settings and the caller's token, to the priority optional-resource command. The
 * sequence runs from the custom asset path, through the active module's skin path when one exists,
 * to the default package badge. The command's result is returned unchanged.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Commands;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.PreRound;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using Core;
using JetBrains.Annotations;
using BB.Features.Resources.Remote.Models;
using Packages;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame
{
    [UsedImplicitly]
    internal class MiniGamePromoViewFactory : IMiniGamePromoViewFactory
    {
        private readonly ICreatePriorityOptionalResourceCommand _createPriorityOptionalResourceResourceCommand;
        private readonly IMiniGamePromoPathResolver _miniGamePromoPathResolver;

        public MiniGamePromoViewFactory(
            ICreatePriorityOptionalResourceCommand createPriorityOptionalResourceResourceCommand,
            IMiniGamePromoPathResolver miniGamePromoPathResolver)
        {
            _createPriorityOptionalResourceResourceCommand = createPriorityOptionalResourceResourceCommand;
            _miniGamePromoPathResolver = miniGamePromoPathResolver;
        }
        public Task<OperationResult<IContentPromoBadgeView>> CreateAsync(string assetName, CancellationToken token)
        {
            // The sequence is a lazy iterator. The resolver is only called when the command
            // enumerates it, and again on each new enumeration.
            IEnumerable<string> getAssetsPaths = GetPathsByPriority(assetName);

            return _createPriorityOptionalResourceResourceCommand.ExecuteAsync<IContentPromoBadgeView>(
                    getAssetsPaths,
                    DownloadSettings.Default,
                    token);
        }

        /// <summary>
        /// Yields either two or three paths: the custom path and the default path always, with the
        /// active-module path between them only when the resolver finds one.
        /// </summary>
        private IEnumerable<string> GetPathsByPriority(string assetName)
        {
            // 1.Try load custom badge asset
            yield return _miniGamePromoPathResolver.ResolveByCustomAssetPath(assetName);

            // 2. Try load asset from featured active module
            if (_miniGamePromoPathResolver.TryResolveByActievModulePath(out string path))
            {
                yield return path;
            }
            
            // 3. Return default badge
            yield return PackageList.DefaultMiniGamePromoBadgePath;
        }
    }
}
