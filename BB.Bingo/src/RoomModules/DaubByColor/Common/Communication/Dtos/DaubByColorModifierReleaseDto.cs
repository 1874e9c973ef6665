/*
 * Holds the modifiers one message releases, before conversion into
 * DaubByColorReleasedModifiersModel.
 */
namespace BB.Bingo.RoomModules.DaubByColor.Common.Communication.Dtos
{
    /// <summary>
    /// Payload of DAUB_BY_COLOR_MODIFIER_RELEASE.
    /// </summary>
    internal class DaubByColorModifierReleaseDto
    {
        public DaubByColorReleasedModifierDto[] releasedModifiers;
    }
}
