/*
 * Builds DynamicTextComponent models from DTOs. It resolves the font, falling back to AvenirBlack,
 * and for DTOs marked as input it validates them and builds an InputTextModel with a compiled
 * validation regex. It also derives a CrossOutModel from the cross-out fields. Input validation
 * failures are logged and then thrown as ComponentException. Cross-out parse failures only log a
 * warning and fall back to CrossOutModel.Default.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using BB.Features.Assets.Common;
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.MonosyneExt;
using BB.Utils;
using XLog;

namespace BB.Features.FeaturedSystem.Modules.DynamicText.Components
{
	internal class DynamicTextComponentFactory : ComponentFactoryBase
	{
		private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(DynamicTextComponentFactory));

		public DynamicTextComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory)
		{
		}

		public override ComponentType SupportedComponent => ComponentType.DynamicText;

		protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
		{
			InputTextModel inputTextModel = null;
			ComponentDataDto data = component.data;

			var fontName = CommonFontsHelper.GetFontName(data.font);
			if (fontName == FontName.Undefined)
			{
				fontName = FontName.AvenirBlack;
			}

			if (component.data.input)
			{
				// Validation runs before the regex is built, so a malformed expression for a
				// validated type surfaces as ComponentException rather than a Regex error.
				ValidateInputComponent(component);

				var regexType = (RegexType)component.data.validation_regexp;
				// RegexType None gets no Regex; any other type compiles the expression
				// case-insensitively, while ValidateInputComponent test-compiles it without that
				// option.
				Regex regex = regexType != RegexType.None ? new Regex(component.data.validation_expression, RegexOptions.IgnoreCase) : null;

				inputTextModel = new InputTextModel(component.data.alias, component.data.inputValue, component.data.is_required_field, regexType, regex);
			}

			return new DynamicTextComponent(data.text, fontName, ToCrossOutModel(data), inputTextModel);
		}

		private static CrossOutModel ToCrossOutModel(FeaturedSystem.Dto.ComponentDataDto dto)
		{
			// Names starting with "saleOnStoreCrossOutAmount" (ordinal, case-sensitive) always get
			// the default red horizontal cross-out, whatever the cross_out fields say; a null name
			// skips this check.
			if (dto.name?.StartsWith("saleOnStoreCrossOutAmount", StringComparison.Ordinal) == true)
			{
				return CrossOutModel.Default;
			}
			
			if (dto.cross_out_strategy == (int)CrossOutStrategyType.None)
			{
				// Strategy None yields Empty without reading the color or thickness fields.
				return CrossOutModel.Empty;
			}

			// parse color
			if (!BB.MonosyneExt.StringExtensions.TryParseColor(dto.cross_out_color, out var color))
			{
				Log.Warn($"{nameof(CrossOutModel)} could not be parsed. Color has value: {dto.cross_out_color}. Default model will be used.");
				return CrossOutModel.Default;
			}

			// parse thickness
			if (!float.TryParse(dto.cross_out_thickness, NumberStyles.Number, CultureInfo.InvariantCulture, out var thickness))
			{
				Log.Warn($"{nameof(CrossOutModel)} could not be parsed. Thickness has value: {dto.cross_out_thickness}. Default model will be used.");
				return CrossOutModel.Default;
			}

			// The strategy integer is cast without a range check, and CreateDecorator throws for
			// any strategy other than Horizontal.
			return new CrossOutModel((CrossOutStrategyType)dto.cross_out_strategy, color, thickness);
		}

		private void ValidateInputComponent(FeaturedSystem.Dto.ComponentDto component)
		{
			// Only DTOs with feature_component_type_id 5 are checked; for any other id the alias
			// and expression checks are skipped.
			if (component.feature_component_type_id != 5)
			{
				return;
			}

			if (component.data.alias.IsNullOrEmpty())
			{
				var msg = $"Component cannot be created because it is marked as an input field but it has not alias field. {component.data.alias}";
				Log.Error(msg);

				throw new ComponentException(SupportedComponent, msg);
			}

			// When no validation is requested, a non-empty alias is all that is required.
			if (component.data.validation_regexp == (int)RegexType.None)
			{
				return;
			}

			if (component.data.validation_expression.IsNullOrEmpty())
			{
				var msg = $"Component cannot be created because it demands a validation but has no validation expression. {component.data.validation_regexp} , {component.data.validation_expression}";
				Log.Error(msg);

				throw new ComponentException(SupportedComponent, msg);
			}

			try
			{
				// The regex is compiled only to test its syntax and then discarded; Create builds
				// the one that is kept.
				var regex = new Regex(component.data.validation_expression);
			}
			catch (ArgumentException)
			{
				var msg = $"Component cannot be created because it has wrong validation expression. {component.data.validation_regexp} , {component.data.validation_expression}";
				Log.Error(msg);

				throw new ComponentException(SupportedComponent, msg);
			}
		}
	}
}
