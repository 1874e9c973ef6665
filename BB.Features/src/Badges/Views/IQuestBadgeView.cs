/*
 * Quest badge view contract that is filled from a QuestModel and can be reset. It shows itself
 * statically, with an appearance animation or with an awaitable hide, and it reports whether a tip
 * is active.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Quests.Models;
using ContentSystem.Scenes;

namespace BB.Features.Badges.Views
{
    public interface IQuestBadgeView : IContentView, IDisposableOwner
    {
        bool IsTipActive { get; }

        void SetData(QuestModel model);
        void Reset();
        void ShowStatic();
        void ShowAppearanceAnimation();
        Task ShowHideAnimationAsync();
    }

    public enum QuestBadgeBackStyles
    {
        Global,
        Personal,
    }
}
