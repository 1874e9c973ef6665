using System.Collections.Generic;

namespace BB.Bingo.RoomModules.RoundPlayers.Common
{
    /// <summary>
    /// Paths for the online players views and config. The optional bundles returned first hold
    /// views that override the base set.
    /// </summary>
    internal interface IRoundPlayersPathResolver
    {
        /// <summary>
        /// Возвращает бандлы, содержащие View модуля, которые перекрывают View базового набора.
        /// </summary>
        IReadOnlyCollection<string> GetOptionalBundleIds();

        /// <summary>
        /// Разрешить путь View списка-окна.
        /// </summary>
        string ResolvePlayersBoardPath();

        /// <summary>
        /// Разрешить путь View таблицы онлайн игроков.
        /// </summary>
        string ResolvePlayersTablePath();

        /// <summary>
        /// Разрешить путь View одного игрока в онлайн списке.
        /// </summary>
        string ResolvePlayerPath();

        /// <summary>
        /// Разрешить путь View элемента списка-окна.
        /// </summary>
        string ResolveBoardItemPath();

        /// <summary>
        /// Разрешить путь View бейджа победителя.
        /// </summary>
        string ResolveBadgePath();

        /// <summary>
        /// Разрешить путь конфигурации модуля.
        /// </summary>
        string ResolveConfigPath();
    }
}
