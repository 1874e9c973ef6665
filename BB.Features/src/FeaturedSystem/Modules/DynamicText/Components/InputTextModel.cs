/*
 * Input-field settings: alias, initial value, required flag, validation kind and its compiled
 * Regex, which the factory leaves null when RegexType is None.
 */
using BB.Features.FeaturedSystem.Components.Model;
using System.Text.RegularExpressions;

namespace BB.Features.FeaturedSystem.Modules.DynamicText.Components
{
	public class InputTextModel
	{
		public InputTextModel(string alias, string inputValue, bool isRequiredField, RegexType regexType, Regex validationExpression)
		{
			Alias = alias;
			InputValue = inputValue;
			IsRequiredField = isRequiredField;
			RegexType = regexType;
			ValidationExpression = validationExpression;
		}

		public readonly string Alias;
		public readonly string InputValue;
		public readonly bool IsRequiredField;
		public readonly RegexType RegexType;
		public readonly Regex ValidationExpression;
	}
}
