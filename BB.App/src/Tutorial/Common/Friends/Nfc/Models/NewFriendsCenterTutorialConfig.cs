/*
 * Two fixed four-entry arrays that focus steps pass as scales and ratios when they wrap tooltip
 * content.
 */
namespace BB.App.Tutorial.Common.Friends.Nfc.Models
{
    public class NewFriendsCenterTutorialConfig
    {
        public readonly float[] NewFriendsCenterScales = { 0.8f, 1f, 0.9f, 0.9f };
        public readonly float[] NewFriendsCenterRatios = { 1.3333334f, 1.5f, 1.6666666f, 1.7786666f };
    }
}
