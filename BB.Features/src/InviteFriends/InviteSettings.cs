/*
 * Reads the invite popup title, subject, text and an enabled flag from dynamic configuration and
 * exposes them as read-only fields.
 */
using DynamicConfig;

namespace BB.Features.InviteFriends
{
    public class InviteSettings
    {
        public readonly string PopupTitle;
        public readonly string Subject;
        public readonly string Text;
        public readonly bool Enabled;

        /// <summary>
        /// All four values are read once, here, so a config change made after construction is not
        /// seen by this instance.
        /// </summary>
        public InviteSettings(IDynamicConfig dynamicConfig)
        {
            PopupTitle = dynamicConfig.Get<string>("invites:popup_title");
            Subject = dynamicConfig.Get<string>("invites:subject");
            Text = dynamicConfig.Get<string>("invites:text");
            Enabled = dynamicConfig.Get<bool>("invites:enabled");
        }
    }
}
