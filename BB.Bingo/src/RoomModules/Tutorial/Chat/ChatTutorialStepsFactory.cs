/*
 * Supplies the chat tutorial's two steps in run order as deferred constructors: first an
 * introduction tooltip that shows the player's user name, then the add-to-friends step. Tooltip
 * names are built from integer ids.
 */
using System;
using BB.Bingo.RoomModules.Tutorial.Chat.Steps;
using BB.Features.Communication;
using BB.Features.Tutorial.Steps;

namespace BB.Bingo.RoomModules.Tutorial.Chat
{
    internal class ChatTutorialStepsFactory : AbstractTutorialStepsFactory<IChatTutorialContext>
    {
        /// <summary>
        /// These ids are the steps' tooltip indices; TooltipNameFactory turns 1 into
        /// "chat_tutorial_1#".
        /// </summary>
        private const int StartChatTutorialTooltipId = 1;
        private const int AddBlitzyToFriendsTooltipId = 2;

        private readonly GameSession _gameSession;

        public ChatTutorialStepsFactory(ITutorialStepsRepository repository, GameSession gameSession)
            : base(repository)
        {
            _gameSession = gameSession;
        }

        protected override Func<ITutorialStep<IChatTutorialContext>>[] GetSteps()
        {
            // Each lambda builds its step only when invoked, so the user name is read from the
            // profile at that time, not when the factory is constructed.
            Func<ITutorialStep<IChatTutorialContext>>[] steps =
            {
                () => new MitzyIntroductionStep(StartChatTutorialTooltipId, _gameSession.UserProfile.UserName, TooltipNameFactory),
                () => new AddBlitzyToFriendsStep(TutorialStepId.AddBlitzyToFriendsStepId, AddBlitzyToFriendsTooltipId,
                    TooltipNameFactory),
            };

            return steps;
        }

        private static string TooltipNameFactory(int x)
        {
            // For example, 2 becomes "chat_tutorial_2#".
            return $"chat_tutorial_{x}#";
        }
    }
}
