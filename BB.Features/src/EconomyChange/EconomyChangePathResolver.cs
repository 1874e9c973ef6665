/*
 * Maps an economy change source to the content path of its popup scene. It also returns the fixed
 * paths of the glow and coins effect objects.
 */
using System;

namespace BB.Features.EconomyChange
{
    internal class EconomyChangePathResolver : IEconomyChangePathResolver
    {
        public string GetEconomyChangeAnimationPath(EconomyChangeAnimationSource source)
        {
            string sourcePath;
            // For example, Store resolves to
            // "dynamic/features/economy_change/economy_change_popup/store.object". A value other
            // than Chef or Store throws ArgumentOutOfRangeException.
            switch (source)
            {
                case EconomyChangeAnimationSource.Chef:
                    sourcePath = "scene.object";
                    break;
                case EconomyChangeAnimationSource.Store:
                    sourcePath = "store.object";
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(source), source, null);
            }

            return $"dynamic/features/economy_change/economy_change_popup/{sourcePath}";
        }
        
        public string GetEconomyChangeAnimationGlowEffectsPath()
        {
            return "dynamic/features/economy_change/economy_change_popup_effect/effect_glow.object";
        }
        
        public string GetEconomyChangeAnimationCoinsEffectsPath()
        {
            return "dynamic/features/economy_change/economy_change_popup_effect/effect_coins.object";
        }
    }
}
