/*
 * Quests button view with a click event, a frame pulse, async show and hide, a quest count, a
 * reset to default, and a toggle for the new badge.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using System;
using System.Threading.Tasks;

namespace BB.Features.Quests.Views
{
    public interface IQuestsButtonView : IContentView, IDisposableOwner
    {
        event Action QuestsClicked;

        IFramePulse FramePulse { get; }

        Task ShowAsync();
        Task HideAsync();

        void SetQuestsCount(int count);
        void Default();

        void ShowNewBadge();
        void HideNewBadge();
    }
}
