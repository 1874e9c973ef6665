/*
 * Chooses the bingo button asset for a card when the secret key module applies. The resolver gives
 * the bundled secret key button path only when the module is active and the card carries the
 * SecretKey modifier; in every other case it reports failure with a null path.
 */
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using Packages;
using System.Linq;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomModules.SecretKey.Common;

namespace BB.Bingo.RoomModules.SecretKey.Round
{
    /// <summary>
    /// BingoButtonPathResolver for specific module.
    /// If new context is not valid for the module, then it will return path: null
    /// </summary>
    internal class SecretKeyBingoButtonPathResolver : IBingoButtonPathResolver
    {
        private readonly ISecretKeyInfoProvider _secretKeyInfoProvider;

        public SecretKeyBingoButtonPathResolver(ISecretKeyInfoProvider secretKeyInfoProvider)
        {
            _secretKeyInfoProvider = secretKeyInfoProvider;
        }

        public bool TryResolveModBingoButtonPath(BingoCardModel model, out string path)
        {
            // An out parameter must be assigned on every path, so it is set first; a false result
            // therefore always comes with a null path.
            path = null;
            if (_secretKeyInfoProvider.IsActive && IsCardContainsSecretKey(model))
            {
                path = PackageList.GetSecretKeyObjectFullPath("bingo_btn.object");
            }

            // Success is judged from the path itself rather than from the condition, so an empty
            // path from the package list would also count as failure.
            return !string.IsNullOrEmpty(path);
        }

        private static bool IsCardContainsSecretKey(BingoCardModel model)
        {
            // Reads the card-level mods, not per-cell mods; a single SecretKey entry among them is
            // enough.
            return model.Mods.Any(m => m.Type == BingoModifiers.SecretKey);
        }
    }
}
