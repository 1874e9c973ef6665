/*
 * Row view of the pantry ingredients table that toggles a shadow, shows the next shelf header, and
 * shows a shelf timer as a line, a text and an expired state.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Pantry.IngredientsTable
{
    internal interface IChefPantryRowView : IContentView, IDisposableOwner, IDisposable
    {
        void DisplayShadow(bool shouldDisplay);

        void SetupNextShelfHeader(ChefPantryShelfViewModel nextShelf);

        void SetTimerLine(int length);

        void SetTimerText(string text);

        void SetShelfTimerExpired();
    }
}
