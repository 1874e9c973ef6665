/*
 * Turns a TrsTextField component DTO into a TrsTextComponent. Create first validates that the raw
 * text holds the [x] placeholder, unless the component is forced off. It then maps the one-reward
 * method and property strings to enums case-insensitively, falling back to Undefined for anything
 * unrecognized. Last, it strips a recognized [[...]] glyph from the text to choose the image type.
 * The cleaned text, image type, method, property and the DTO's param go to the new component. A
 * failed validation is logged and thrown as a ComponentException tagged with this factory's
 * component type.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.OneReward;
using BB.Utils;

using XLog;


namespace BB.Features.FeaturedSystem.Modules.TrsTextField.Components
{
    /// <summary>
    /// Builds reward text components; component data without an "[x]" placeholder is rejected
    /// unless the component is forced off.
    /// </summary>
    internal class TrsTextComponentFactory : ComponentFactoryBase
    {
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(TrsTextComponentFactory));

        // method constants
        private const string MethodExchangeRates = "method_exchange_rates";

        // property constants
        private const string PropertyStatusPoints = "property_status_points";
        private const string PropertyRewardCredits = "property_reward_credits";

        /// <summary>
        /// Case-insensitive, so "[[SPx2]]" also maps to X2.
        /// </summary>
        private static readonly Dictionary<string, TrsImageType> GlyphToImageTypes =
            new Dictionary<string, TrsImageType>(StringComparer.OrdinalIgnoreCase)
            {
                {string.Empty, TrsImageType.None},
                {"[[sp]]", TrsImageType.Base},
                {"[[spx2]]", TrsImageType.X2},
                {"[[spx3]]", TrsImageType.X3}
            };

        public TrsTextComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory)
        {
        }

        /// <summary>
        /// The same value tags the ComponentException thrown by ValidateComponent.
        /// </summary>
        public override ComponentType SupportedComponent => FeaturedSystem.Components.Model.ComponentType.TrsTextField;

        protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
        {
            var componentData = component.data;
            // Validation runs before anything is resolved or built, so a text without [x] stops
            // creation here.
            ValidateComponent(component);
            var method = ResolveMethod(componentData.one_reward_method);
            var property = ResolveProperty(componentData.one_reward_property);
            // A null raw_text is treated as empty, which gives no glyph and an empty text.
            // Validation lets a null or empty text through only for a forced-off component.
            TryExtractTrsImageGlyph(componentData.raw_text ?? string.Empty, out var imageType, out var textWithoutPrsImageGlyph);

            return new TrsTextComponent(textWithoutPrsImageGlyph,
                                             imageType,
                                             method,
                                             property,
                                             componentData.param);
        }

        /// <summary>
        /// Only the last "[[...]]" glyph counts; every copy of it is removed from the text. For
        /// example "Get [x] [[spx2]]" gives X2 and "Get [x] ".
        /// </summary>
        private static void TryExtractTrsImageGlyph(string dataRawText,
                                                    out TrsImageType trsImageType,
                                                    out string textWithoutPrsImageGlyph)
        {
            // Only runs of letters and digits inside double brackets match. "[[sp x2]]" or
            // "[[sp_x2]]" does not match and stays in the text as it is.
            var imageGlyphRegex = new Regex("\\[\\[[a-zA-Z0-9]+\\]\\]",
                                            RegexOptions.Compiled |
                                            RegexOptions.ExplicitCapture |
                                            RegexOptions.IgnoreCase |
                                            RegexOptions.Multiline);
            var matches = imageGlyphRegex.Matches(dataRawText);
            var extractedPrsImageGlyph = string.Empty;
            // Each match overwrites the one before, so only the last glyph survives the loop. For
            // "[[sp]] Get [x] [[spx3]]" the result is X3, and "[[sp]]" is left in the text.
            foreach (Match match in matches)
            {
                extractedPrsImageGlyph = match.Value;
            }

            // An unknown glyph such as "[[foo]]" leaves the text unchanged and sets no icon.
            if (!string.IsNullOrEmpty(extractedPrsImageGlyph) &&
                GlyphToImageTypes.TryGetValue(extractedPrsImageGlyph, out var imageType))
            {
                trsImageType = imageType;
                // string.Replace is ordinal and case-sensitive. A copy that differs in case from
                // the last match, such as "[[SPX2]]" next to "[[spx2]]", stays in the text.
                textWithoutPrsImageGlyph = dataRawText.Replace(extractedPrsImageGlyph, string.Empty);
            }
            else
            {
                trsImageType = TrsImageType.None;
                textWithoutPrsImageGlyph = dataRawText;
            }
        }

        /// <summary>
        /// Any method other than exchange rates, including null, becomes Undefined instead of
        /// throwing.
        /// </summary>
        private static OneRewardMethod ResolveMethod(string method)
        {
            return MethodExchangeRates.Equals(method, StringComparison.OrdinalIgnoreCase)
                       ? OneRewardMethod.ExchangeRates
                       : OneRewardMethod.Undefined;
        }

        private static OneRewardProperty ResolveProperty(string property)
        {
            // The comparison ignores case, and a null property fails both tests and ends as
            // Undefined.
            if (PropertyRewardCredits.Equals(property, StringComparison.OrdinalIgnoreCase))
            {
                return OneRewardProperty.RewardCredits;
            }

            if (PropertyStatusPoints.Equals(property, StringComparison.OrdinalIgnoreCase))
            {
                return OneRewardProperty.StatusPoints;
            }

            return OneRewardProperty.Undefined;
        }

        private void ValidateComponent(ComponentDto component)
        {
            // A missing forced_visible becomes -1; only a forced-off component skips validation.
            if (((OverriddenVisibilityState)component.forced_visible.GetValueOrDefault(-1)).In(OverriddenVisibilityState.Off))
            {
                return;
            }

            var componentData = component.data;
            // The placeholder test ignores case, so "[X]" passes as well. It can sit anywhere in
            // the text, as in "Get [x] coins".
            var isPatternMatched = componentData.raw_text.IsNullOrEmpty() == false &&
                                   Regex.IsMatch(componentData.raw_text, "\\[x\\]", RegexOptions.IgnoreCase);
            if (!isPatternMatched)
            {
                // The message includes the component id and the raw text, so both the log and the
                // exception identify the failing component.
                var error = "Trs component doesn't have substituted pattern ([x]) into the text property. " +
                            $"Component id is: {component.feature_component_id}, text is: {component.data.raw_text}";
                Log.Error(error);
                // The error is logged first, then thrown with the same message and
                // SupportedComponent.
                throw new ComponentException(SupportedComponent, error);
            }
        }
    }
}
