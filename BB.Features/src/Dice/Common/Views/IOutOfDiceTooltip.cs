/*
 * Declares the out-of-dice tooltip. It can be shown on demand and is given a placeholder container
 * by the caller.
 */
using BB.Assets;
using BB.UI.Controls;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views
{
    internal interface IOutOfDiceTooltip : ITooltip, IContentView
    {
        void Show();

        void SetPlaceholder(ContainerNode placeholder);
    }
}
