/*
 * Holds the social values an avatar can show (level, online state, social friend, BB friend)
 * behind a flag set of indication types. Each TryGet method returns its value only when the
 * matching flag is set.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Features.User.Avatar.Views
{
    public class SocialIndicationViewModel
    {
        public SocialIndicationViewModel(UserAvatarIndicationType type, int level, bool online, bool social, bool bbFriend = false)
        {
            _type = type;
            _level = level;
            _online = online;
            _social = social;
            _bbFriend = bbFriend;
        }

        public bool TryGetLevel(out int level)
        {
            return TryGetIndication(UserAvatarIndicationType.Level, _level, out level);
        }

        public bool TryGetOnlineStatus(out bool online)
        {
            return TryGetIndication(UserAvatarIndicationType.OnlineStatus, _online, out online);
        }

        public bool TryGetSocial(out bool social)
        {
            return TryGetIndication(UserAvatarIndicationType.SocialIcon, _social, out social);
        }

        public bool TryGetBbIndication(out bool bbFriend)
        {
            return TryGetIndication(UserAvatarIndicationType.BbIcon, _bbFriend, out bbFriend);
        }

        /// <summary>
        /// Example: with type Level|OnlineStatus, TryGetLevel returns true and the stored level,
        /// while TryGetSocial returns false and gives false. HasFlag is used, so a combined type
        /// argument needs all of its flags present.
        /// </summary>
        public bool TryGetIndication<TResult>(UserAvatarIndicationType type, TResult value, out TResult result)
        {
            bool condition = _type.HasFlag(type);
            result = condition ? value : default(TResult);
            return condition;
        }

        /// <summary>
        /// Shared instance built with the None type and all values zeroed, used where an avatar
        /// shows no social indications.
        /// </summary>
        public static readonly SocialIndicationViewModel None = new SocialIndicationViewModel(UserAvatarIndicationType.None, 0, false, false, false);

        private readonly UserAvatarIndicationType _type;
        private readonly int _level;
        private readonly bool _online;
        private readonly bool _social;
        private readonly bool _bbFriend;
    }
}
