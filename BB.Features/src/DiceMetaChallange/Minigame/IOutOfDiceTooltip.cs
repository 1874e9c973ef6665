using BB.UI.Controls;

namespace BB.Features.DiceMetaChallange.Minigame
{
    /// <summary>
    /// Tooltip shown when the player runs out of dice.
    /// </summary>
    internal interface IOutOfDiceTooltip : ITooltip
    {
    }
}
