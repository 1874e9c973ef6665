/*
 * Wraps one message's released modifiers for ModifierReleaseReceived; the card bar controller
 * reads a null array as empty.
 */
namespace BB.Bingo.RoomModules.DaubByColor.Common.Models
{
    /// <summary>
    /// The modifiers one server message releases.
    /// </summary>
    internal class DaubByColorReleasedModifiersModel
    {
        public DaubByColorReleasedModifiersModel(DaubByColorReleasedModifierModel[] releasedModifiers)
        {
            ReleasedModifiers = releasedModifiers;
        }

        public DaubByColorReleasedModifierModel[] ReleasedModifiers { get; }
    }
}
