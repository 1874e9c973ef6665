/*
 * Immutable model of a text field whose displayed value comes from a reward lookup: it keeps the
 * template text, the icon type, and the method, property and parameter later passed to the reward
 * service.
 */
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.OneReward;

namespace BB.Features.FeaturedSystem.Modules.TrsTextField.Components
{
    internal class TrsTextComponent : ComponentModel
    {
        /// <summary>
        /// Template text; the presenter replaces each "[x]", in any letter case, with the value the
        /// reward service returns.
        /// </summary>
        public readonly string Text;
        public readonly TrsImageType ImageType;
        public readonly OneRewardMethod Method;
        public readonly OneRewardProperty Property;
        public readonly string Parameter;

        public TrsTextComponent(string text,
                                     TrsImageType imageType,
                                     OneRewardMethod method,
                                     OneRewardProperty property,
                                     string parameter)
                : base(ComponentType.TrsTextField)
        {
            Text = text;
            ImageType = imageType;
            Method = method;
            Property = property;
            Parameter = parameter;
        }
    }
}
