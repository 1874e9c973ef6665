/*
 * Finds resource paths for each stage of a modifier's cell animation. Each stage first asks its
 * own array of resolvers in array order and takes the first one that claims the modifier. If none
 * does, the idle, show and pick stages fall back to fixed tables of card element paths. The hide
 * and fly stages have no such fallback. A completed OperationResult carries the path, and an empty
 * one means the modifier has nothing for that stage.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using Core;
using Packages;

namespace BB.Bingo.Room.Common.Mods.PathFinders
{
    internal class ModCellPathFinder : IModCellPathFinder
    {
        /// <summary>
        /// Idle fallback: both coin sizes share one object, so SmallCoin and BigCoin load the same
        /// idle view.
        /// </summary>
        private static readonly IReadOnlyDictionary<BingoModifiers, string> CoverModPathMap =
            new Dictionary<BingoModifiers, string>
            {
                [BingoModifiers.SmallCoin] = PackageList.GetCardElementFullPath("coins.object"),
                [BingoModifiers.BigCoin] = PackageList.GetCardElementFullPath("coins.object"),
                [BingoModifiers.InstantWin] = PackageList.GetCardElementFullPath("instant_win.object")
            };

        /// <summary>
        /// Show fallback; FreeSpace appears here, but not in the idle or pick tables.
        /// </summary>
        private static readonly IReadOnlyDictionary<BingoModifiers, string> AddModPathMap =
            new Dictionary<BingoModifiers, string>
            {
                [BingoModifiers.FreeSpace] = PackageList.GetCardElementFullPath("free_daub_anim.object"),
                [BingoModifiers.SmallCoin] = PackageList.GetCardElementFullPath("coins_anim.object"),
                [BingoModifiers.BigCoin] = PackageList.GetCardElementFullPath("coins_anim.object"),
                [BingoModifiers.InstantWin] = PackageList.GetCardElementFullPath("instant_win_anim.object")
            };

        /// <summary>
        /// Pick fallback; WildDaub is resolved through the wild daub package instead of the card
        /// element package.
        /// </summary>
        private static readonly IReadOnlyDictionary<BingoModifiers, string> CollectModPathMap =
            new Dictionary<BingoModifiers, string>
            {
                [BingoModifiers.SmallCoin] = PackageList.GetCardElementFullPath("coins_pick.object"),
                [BingoModifiers.BigCoin] = PackageList.GetCardElementFullPath("coins_pick.object"),
                [BingoModifiers.WildDaub] = PackageList.GetWildDaubFullPath("wild_daub_pick.object")
            };

        /// <summary>
        /// Array order sets priority: an earlier resolver that claims a modifier hides every later
        /// one and the static tables.
        /// </summary>
        private readonly IModIdlePathResolver[] _idlePathResolvers;
        private readonly IModHideAnimPathResolver[] _hideAnimPathResolvers;
        private readonly IModFlyAnimPathResolver[] _flyAnimPathResolvers;
        private readonly IModShowAnimPathResolver[] _showAnimPathResolvers;
        private readonly IModPickPathResolver[] _pickPathResolvers;

        public ModCellPathFinder(
            IModIdlePathResolver[] idlePathResolvers,
            IModHideAnimPathResolver[] hideAnimPathResolvers,
            IModFlyAnimPathResolver[] flyAnimPathResolvers,
            IModShowAnimPathResolver[] showAnimPathResolvers,
            IModPickPathResolver[] pickPathResolvers)
        {
            _idlePathResolvers = idlePathResolvers;
            _hideAnimPathResolvers = hideAnimPathResolvers;
            _flyAnimPathResolvers = flyAnimPathResolvers;
            _showAnimPathResolvers = showAnimPathResolvers;
            _pickPathResolvers = pickPathResolvers;
        }

        /// <summary>
        /// For example, SmallCoin with no matching resolver falls back to the table and gives the
        /// full path of coins.object. A modifier found neither in a resolver nor in the table gives
        /// an empty result.
        /// </summary>
        public OperationResult<string> FindModIdlePath(BingoModifiers mod)
        {
            foreach (var pathResolver in _idlePathResolvers)
            {
                if (pathResolver.TryResolveModIdlePath(mod, out var result))
                {
                    return new OperationResult<string>(result);
                }
            }

            if (CoverModPathMap.TryGetValue(mod, out var path))
            {
                return new OperationResult<string>(path);
            }

            return new OperationResult<string>();
        }

        /// <summary>
        /// Hide has no fallback table, so an unclaimed modifier always gets an empty result.
        /// </summary>
        public OperationResult<string> FindModHideAnimPath(BingoModifiers mod)
        {
            foreach (var pathResolver in _hideAnimPathResolvers)
            {
                if (pathResolver.TryResolveModHideAnimPath(mod, out var result))
                {
                    return new OperationResult<string>(result);
                }
            }

            return new OperationResult<string>();
        }

        /// <summary>
        /// Fly works like hide: the resolvers are the only source.
        /// </summary>
        public OperationResult<string> FindModFlyAnimPath(BingoModifiers mod)
        {
            foreach (var pathResolver in _flyAnimPathResolvers)
            {
                if (pathResolver.TryResolveModFlyAnimPath(mod, out var result))
                {
                    return new OperationResult<string>(result);
                }
            }

            return new OperationResult<string>();
        }

        /// <summary>
        /// Same resolver-then-table order as idle, using the show table.
        /// </summary>
        public OperationResult<string> FindModShowAnimPath(BingoModifiers mod)
        {
            foreach (var pathResolver in _showAnimPathResolvers)
            {
                if (pathResolver.TryResolveModShowAnimPath(mod, out var result))
                {
                    return new OperationResult<string>(result);
                }
            }

            if (AddModPathMap.TryGetValue(mod, out var path))
            {
                return new OperationResult<string>(path);
            }

            return new OperationResult<string>();
        }

        /// <summary>
        /// Same resolver-then-table order, using the pick table.
        /// </summary>
        public OperationResult<string> FindModPickPath(BingoModifiers mod)
        {
            foreach (var pathResolver in _pickPathResolvers)
            {
                if (pathResolver.TryResolveModPickPath(mod, out var result))
                {
                    return new OperationResult<string>(result);
                }
            }

            if (CollectModPathMap.TryGetValue(mod, out var path))
            {
                return new OperationResult<string>(path);
            }

            return new OperationResult<string>();
        }
    }
}
