/*
 * Plain data holder pairing a string avatar id with an integer frame id.
 */
namespace BB.Features.Bsn.Nfc.Models
{
    public class MapFriendsTutorialResourceConfig
    {
        public string MitzyAvatarId;
        public int MitzyFrameId;
    }
}
