/*
 * Read-only PvP event info: the theme name, the user and the arena list, all set once in the
 * constructor.
 */
using System.Collections.Generic;
using BB.Features.Pvp.Core.Models;
using JetBrains.Annotations;

namespace BB.Features.Pvp.Core.Communication.Models
{
    internal class PvpEventInfoModel
    {
        public readonly string ThemeName;
        [NotNull] 
        public readonly PvpUserModel User;
        [NotNull]
        public readonly IReadOnlyList<PvpArenaModel> Arenas;

        public PvpEventInfoModel([NotNull] string themeName,[NotNull] PvpUserModel user,[NotNull] IReadOnlyList<PvpArenaModel> arenas)
        {
            ThemeName = themeName;
            User = user;
            Arenas = arenas;
        }

        /// <summary>
        /// An index below Arenas.Count yields that arena and true. An index equal to or above the
        /// count yields null and false.
        /// </summary>
        [AssertionMethod]
        public bool TryGetArenaByIndex(int index, out PvpArenaModel arena)
        {
            if (index < Arenas.Count)
            {
                arena = Arenas[index];
                return true;
            }

            arena = null;
            return false;
        }
    }
}
