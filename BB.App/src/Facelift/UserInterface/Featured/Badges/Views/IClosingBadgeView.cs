/*
 * Featured boat closing badge view whose end time text can be set.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.App.Facelift.UserInterface.Featured.Badges.Views
{
    public interface IClosingBadgeView : IContentView, IDisposableOwner
    {
        void SetEndTimeText(string time);
    }
}
