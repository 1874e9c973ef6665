/*
 * Defines the chat tutorial context, which combines the tutorial steps and scene service roles and
 * adds social relations analytics and the chat tutorial view.
 */
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Bingo.RoomModules.Tutorial.Chat.Views;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;

namespace BB.Bingo.RoomModules.Tutorial.Chat
{
    internal interface IChatTutorialContext : ITutorialStepsContext,
        ITutorialSceneService
    {
        IBingoSocialRelationsAnalytics Analytics { get; }

        IChatTutorialView TutorialView { get; }
    }
}
