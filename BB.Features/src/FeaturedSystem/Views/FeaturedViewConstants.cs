/*
 * Holds the node names that feature layouts rely on: prefixes for component nodes, fixed names for
 * child nodes, two animation play modes, a cross-out text name and four time field names. The two
 * static tables reuse these same constants as values and keys, so ComponentsTypeIds turns a
 * component type into its prefix and TimerParts turns a time field name into a format string.
 */
using System.Collections.Generic;
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem.Views
{
    /// <summary>
    /// Element naming rules for feature layouts: the prefixes mark component nodes, and the plain
    /// names are fixed child nodes.
    /// </summary>
    public class FeaturedViewConstants
    {
        /// <summary>
        /// Every prefix ends with an underscore, and ComponentsTypeIds below points at these
        /// constants, so changing one here also changes what the table returns.
        /// </summary>
        public const string Button = "button_";
        public const string TimeCounter = "timeCounter_";
        public const string PurchaseProduct = "purchaseProduct_";
        /// <summary>
        /// Both purchase prefixes start with the text purchaseProduct but differ in the character
        /// after it, so neither is a prefix of the other.
        /// </summary>
        public const string IacPurchaseProduct = "purchaseProductIAC_";
        public const string ImageLoader = "imageLoader_";
        public const string DynamicText = "dynamicText_";
        public const string TrsTextField = "trsTextField_";
        /// <summary>
        /// The shorter constant name Complex is paired with ComponentType.ComplexComponent in the
        /// table below.
        /// </summary>
        public const string Complex = "complex_";
        public const string ItemDisplay = "itemDisplay_";
        public const string Animation = "animation_";
        public const string Form = "form_";
        public const string RewardView = "rewardView_";
        public const string OptionalContent = "optionalContent_";
        public const string MultiRewardView = "multiRewardView_";
        public const string StyledUi = "styledUi_";
        public const string VideoLoader = "videoLoader_";

        /// <summary>
        /// These fixed names have no trailing underscore, so each names a single child node rather
        /// than a family of component nodes.
        /// </summary>
        public const string MovieClipContent = "mc_content";
        public const string MovieClipPlaceholder = "mc_placeholder";
        public const string StaticContent = "static_content";
        public const string CtaField = "tf_cta";
        public const string TimeField = "tf_time";
        public const string TextField = "tf_text";
        public const string DescriptionPlaceholder = "tf_description";
        public const string FriendsList = "friend_list_ph";

        /// <summary>
        /// The two animation play modes, one played once and one looped.
        /// </summary>
        public const string AnimationPlayOnce = "play_once";
        public const string AnimationPlayLoop = "play_looped";

        /// <summary>
        /// Unlike the component prefixes above, this one has no trailing underscore.
        /// </summary>
        public const string CrossOutTextPrefix = "saleOnStoreCrossOutAmount";

        /// <summary>
        /// These four names are the keys of TimerParts, which gives each field its format string.
        /// </summary>
        public const string TimeFieldDays = "tf_days";
        public const string TimeFieldHours = "tf_hours";
        public const string TimeFieldMinutes = "tf_minutes";
        public const string TimeFieldSeconds = "tf_seconds";

        /// <summary>
        /// Maps each component type to its node name prefix; a type without an entry has no prefix
        /// here.
        /// </summary>
        public static readonly Dictionary<ComponentType, string> ComponentsTypeIds = new Dictionary<ComponentType, string>
        {
            {ComponentType.Button, Button},
            {ComponentType.TimeCounter, TimeCounter},
            {ComponentType.PurchaseProduct, PurchaseProduct},
            {ComponentType.IacPurchaseProduct, IacPurchaseProduct},
            {ComponentType.ImageLoader, ImageLoader},
            {ComponentType.DynamicText, DynamicText},
            {ComponentType.TrsTextField, TrsTextField},
            {ComponentType.ComplexComponent, Complex},
            {ComponentType.ItemDisplay, ItemDisplay},
            {ComponentType.Animation, Animation},
            {ComponentType.Form, Form},
            {ComponentType.RewardView, RewardView},
            {ComponentType.OptionalContent, OptionalContent},
            {ComponentType.MultiRewardView, MultiRewardView},
            {ComponentType.StyledUiComponent, StyledUi},
            {ComponentType.VideoLoader, VideoLoader}
        };

        /// <summary>
        /// Format string for each time field node; for a 1 day 2 h 3 min 4 s span they read 01, 02,
        /// 03 and 04.
        /// </summary>
        public static readonly Dictionary<string, string> TimerParts = new Dictionary<string, string>
        {
            {TimeFieldSeconds, "{0:ss}"},
            {TimeFieldMinutes, "{0:mm}"},
            {TimeFieldHours, "{0:hh}"},
            {TimeFieldDays, "{0:dd}"}
        };
    }
}
