/*
 * Quest description view. It offers a play-now event that carries the quest, quest binding, a
 * rewards frame, a play button type, async progress display, a time-left refresh, and show and
 * hide.
 */
using BB.Assets;
using BB.Features.Quests.Models;
using ContentSystem.Scenes;
using System;
using System.Threading.Tasks;

namespace BB.Features.Quests.Views
{
    public interface IQuestDescriptionView : IContentView, IDisposableOwner
    {
        event Action<QuestModel> PlayNowButtonClicked;
        /// <summary>
        /// Returns IQuestDescriptionView, so further calls can be chained on the result.
        /// </summary>
        IQuestDescriptionView ForQuest(QuestModel model);
        void SetRewardsFrame(IQuestRewardsFrame frame);

        void SetPlayButtonType(PlayButtonType type);
        Task ShowProgressAsync();

        void UpdateLeftTime();
        void Show();
        void Hide();
    }
}
