/*
 * Holds the list of entries the community popup displays.
 */
using JetBrains.Annotations;

namespace BB.Features.Community.Configs
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class CommunityPopupConfig
    {
        public CommunityPopupItemConfig[] Items;
    }
}
