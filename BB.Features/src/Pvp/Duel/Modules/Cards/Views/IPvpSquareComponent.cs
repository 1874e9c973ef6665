/*
 * One card square with text, a modifier view and a text style. The style is chosen from both the
 * new and the previous modifier. Clicked carries an int, and BlockEvents returns an IDisposable
 * for the caller to dispose.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
    using System;

    using BB.Assets;
    using BB.Features.Pvp.Duel.Communication.Models;

    using Monosyne.Scene.V3;

    internal interface IPvpSquareComponent
    {
        event Action<int> Clicked;

        int Index { get; }

        AbstractNode Container { get; }

        void SetText(string text);

        void SetModifier(IContentView view);

        void SetTextStyle(PvpSquareModifier modifier, PvpSquareModifier previousModifier);

        IDisposable BlockEvents();
    }
}
