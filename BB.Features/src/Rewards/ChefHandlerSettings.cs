/*
 * Defines fixed, read-only flag sets for handling chef rewards. Callers pick one of the static
 * presets, because the constructor is private. Default handles rewards without limiting them to
 * requested ones. DefaultRequested limits handling to requested rewards, CustomRequested adds
 * custom handling to that, and DefaultRequestedWithTierProgress adds tier progress. NoHandle turns
 * every flag off.
 */
namespace BB.Features.Rewards
{
    public class ChefHandlerSettings
    {
        public static readonly ChefHandlerSettings Default = new ChefHandlerSettings(
            handleRewards: true, 
            useOnlyRequestedRewards: false, 
            handleTierProgress: false, 
            useCustomHandling: false);

        public static readonly ChefHandlerSettings DefaultRequested = new ChefHandlerSettings(
            handleRewards: true, 
            useOnlyRequestedRewards: true,
            handleTierProgress: false, 
            useCustomHandling: false);

        public static readonly ChefHandlerSettings CustomRequested = new ChefHandlerSettings(
            handleRewards: true,
            useOnlyRequestedRewards: true,
            handleTierProgress: false,
            useCustomHandling: true);

        public static readonly ChefHandlerSettings DefaultRequestedWithTierProgress = new ChefHandlerSettings(
            handleRewards: true,
            useOnlyRequestedRewards: true,
            handleTierProgress: true,
            useCustomHandling: false);

        public static readonly ChefHandlerSettings NoHandle = new ChefHandlerSettings(
            handleRewards: false, 
            useOnlyRequestedRewards: false, 
            handleTierProgress: false,
            useCustomHandling: false);

        public readonly bool HandleRewards;
        public readonly bool UseOnlyRequestedRewards;
        public readonly bool HandleTierProgress;
        public readonly bool UseCustomHandling;

        /// <summary>
        /// Every preset passes all four arguments by name, so the optional-parameter defaults only
        /// matter if a new preset leaves some out.
        /// </summary>
        private ChefHandlerSettings(
            bool handleRewards,
            bool useOnlyRequestedRewards = false,
            bool handleTierProgress = false,
            bool useCustomHandling = false)
        {
            HandleRewards = handleRewards;
            UseOnlyRequestedRewards = useOnlyRequestedRewards;
            HandleTierProgress = handleTierProgress;
            UseCustomHandling = useCustomHandling;
        }
    }
}
