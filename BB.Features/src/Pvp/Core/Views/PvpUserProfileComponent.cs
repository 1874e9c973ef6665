/*
 * Binds a PvP user profile panel. The constructor finds three text nodes and the avatar and flag
 * placeholder containers under the root. SetInfo writes duels played, best streak and name. It
 * leaves the avatar and flag placeholders untouched; they are exposed for other code to fill.
 */
using BB.Features.Pvp.Core.Models;
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Core.Views
{
    internal class PvpUserProfileComponent : IPvpUserProfileComponent
    {
        private readonly AbstractTextRendererNode _duelsPlayedText;
        private readonly AbstractTextRendererNode _bestStreakText;
        private readonly AbstractTextRendererNode _nameText;

        public PvpUserProfileComponent(AbstractNode rootNode)
        {
            _duelsPlayedText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("played_tf");
            _bestStreakText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("best_streak_tf");
            _nameText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("player_name_tf");
            AvatarPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("player_avatar_ph");
            FlagPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("player_flag_ph");
        }

        public ContainerNode FlagPlaceholder { get; }
        public ContainerNode AvatarPlaceholder { get; }

        /// <summary>
        /// The user, its Statistic and its Profile must all be non-null, or this throws before
        /// every text is set.
        /// </summary>
        public void SetInfo(PvpUserModel user)
        {
            _duelsPlayedText.SetText(user.Statistic.DuelsPlayed.ToCommaSeparatedString());
            _bestStreakText.SetText(user.Statistic.BestStreak.ToCommaSeparatedString());
            _nameText.SetText(user.Profile.Name);
        }
    }
}
