/*
 * Builds asset paths for the chat tutorial, all under one bundle id, and offers that bundle as an
 * optional bundle only while the friends-in-chat tutorial is available.
 */
namespace BB.Bingo.RoomModules.Tutorial.Common
{
    using BB.Bingo.Room.Common.AssetsLoader;
    using System.Collections.Generic;

    internal class TutorialPathResolver : IOptionalAssetsBundleIdsProvider, ITutorialPathResolver
    {
        private readonly ITutorialModuleSettings _tutorialModuleSettings;

        public TutorialPathResolver(ITutorialModuleSettings tutorialModuleSettings)
        {
            _tutorialModuleSettings = tutorialModuleSettings;
        }

        public string ChatTutorialBundleId => "dynamic/features/friend_center/tutorial_chat";

        /// <summary>
        /// Yields nothing when the tutorial is unavailable, so the bundle is skipped; the check
        /// runs when the sequence is enumerated, not when this method is called.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            if (_tutorialModuleSettings.IsFriendsInChatTutorialAvailable)
            {
                yield return ChatTutorialBundleId;
            }
        }

        /// <summary>
        /// Both paths are the bundle id followed by a fixed suffix, so changing
        /// ChatTutorialBundleId moves them too.
        /// </summary>
        public string GetChatTutorialOverlayPath()
        {
            return ChatTutorialBundleId + "/tutorial_overlay#.object";
        }

        public string GetChatTutorialViewPath()
        {
            return ChatTutorialBundleId + "/chat_tutorial#@.object";
        }
    }
}
