/*
 * Identifies the current game by id and theme; unlike the badge data, its expiration time is
 * nullable.
 */
using System;

namespace BB.Features.PickCrab.Common.Models
{
    public class PickCrabGameDataModel
    {
        public readonly int GameId;
        public readonly string ThemeName;
        public readonly DateTime? ExpirationTime;

        public PickCrabGameDataModel(int gameId, string themeName, DateTime? expirationTime)
        {
            GameId = gameId;
            ThemeName = themeName;
            ExpirationTime = expirationTime;
        }
    }
}
