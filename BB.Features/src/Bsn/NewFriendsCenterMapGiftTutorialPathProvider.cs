/*
 * Supplies the asset locations for the new friends-center map gift tutorial: one dynamic resource
 * bundle, an overlay path inside it, the finger highlight id, and the NFCTutorialMap checkpoint.
 */
using System.Collections.Generic;
using BB.Features.Resources.Dynamic;
using PackageAttributes;

namespace BB.Features.Bsn
{
    public class NewFriendsCenterMapGiftTutorialPathProvider : INewFriendsCenterMapGiftTutorialPathProvider, ICheckpointAssetsPathProvider
    {
        public string ResourceBundleId => "dynamic/features/friend_center/map_gift_tutorial";
        public Checkpoints Checkpoint => Checkpoints.NFCTutorialMap;

        public string GetOverlayPath()
        {
            // Builds on ResourceBundleId, so the overlay always lives inside the single bundle
            // that GetBundleIds yields.
            return $"{ResourceBundleId}/map_gift_tutorial_overlay.object";
        }

        public string GetFingerId()
        {
            return "highlight_finger";
        }

        public IEnumerable<string> GetBundleIds()
        {
            yield return ResourceBundleId;
        }
    }
}
