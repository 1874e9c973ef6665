using System.Collections.Generic;

namespace BB.Bingo.RoomModules.RoundStatus.Common
{
    /// <summary>
    /// Paths for the pre-round and round status views and the config. The optional bundles override
    /// the base views.
    /// </summary>
    internal interface IRoundStatusPathResolver
    {
        /// <summary>
        /// Возвращает бандлы, содержащие View модуля, которые перекрывают View базового набора.
        /// </summary>
        IReadOnlyCollection<string> GetOptionalBundleIds();

        /// <summary>
        /// Разрешить путь View для статуса до комнаты.
        /// </summary>
        string ResolvePreRoundStatusViewPath();

        /// <summary>
        /// Разрешить путь View для статуса комнаты.
        /// </summary>
        string ResolveRoundStatusViewPath();

        /// <summary>
        /// Разрешить путь конфигурации модуля.
        /// </summary>
        string ResolveConfigPath();
    }
}
