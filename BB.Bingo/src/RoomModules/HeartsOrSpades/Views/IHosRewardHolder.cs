/*
 * Contract for anything holding a reward icon and text: a placeholder node, the current reward
 * view, setters placing the icon labeled or centered, a scale-up action, and separate show and
 * hide calls for the view and the text.
 */
using BB.Assets;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Actions.Interval;
using Monosyne.Tools;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Views
{
    internal interface IHosRewardHolder
    {
        ContainerNode RewardIconPlaceHolder { get;}
        IContentView RewardView { get; }

        void SetLabeledRewardIcon(IContentView rewardView);
        void SetCenteredRewardIcon(IContentView rewardView);
        AbstractAction GetScaleUpRewardIconAction();
        void SetRewardText(string text);
        void ShowRewardView();
        void HideRewardView();

        void ShowRewardText();
        void HideRewardText();
    }
}
