/*
 * Gives the two asset bundle ids for the Blitzy Birthday store animation, together with the
 * checkpoint they belong to, and builds the scene paths that the show command loads from those
 * bundles.
 */
using System.Collections.Generic;
using BB.Features.Resources.Dynamic;
using PackageAttributes;

namespace BB.Features.Store.PromoEvents.BlitzyBirthday
{
    public class BlitzyBirthdayPathResolver : IBlitzyBirthdayPathResolver
    {
        private const string BlitzyBirthdayStoreAnimationPopupBundleId =
            "dynamic/features/store/decorations/blitzy_birthday/animation_popup";

        private const string BlitzyBirthdayStoreAnimationEffectBundleId =
            "dynamic/features/store/decorations/blitzy_birthday/animation_effects";
        
        public Checkpoints Checkpoint => Checkpoints.FEATURE_STORE_BLITZY_BIRTHDATE_PROMO;

        /// <summary>
        /// The ids are yielded in a fixed order: the popup bundle first, then the effect bundle.
        /// </summary>
        public IEnumerable<string> GetBundleIds()
        {
            yield return BlitzyBirthdayStoreAnimationPopupBundleId;
            yield return BlitzyBirthdayStoreAnimationEffectBundleId;
        }

        /// <summary>
        /// Each path is the bundle id followed by "/scene.object". For example, the popup bundle
        /// gives ".../animation_popup/scene.object".
        /// </summary>
        public string GetBlitzyBirthdayStoreAnimationMainPath()
            => $"{BlitzyBirthdayStoreAnimationPopupBundleId}/scene.object";

        public string GetBlitzyBirthdayStoreAnimationEffectPath()
            => $"{BlitzyBirthdayStoreAnimationEffectBundleId}/scene.object";
    }
}
