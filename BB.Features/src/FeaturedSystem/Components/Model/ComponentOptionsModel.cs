/*
 * Groups per-component options: an alias, input and required-field flags, a regex kind with its
 * compiled expression, and a cross-out style.
 */
using System.Text.RegularExpressions;

namespace BB.Features.FeaturedSystem.Components.Model
{
    public class ComponentOptionsModel
    {
        public string Alias;
        public bool IsInput;
        public bool IsRequiredField;
        public RegexType RegexType;
        public Regex ValidationExpression;
        public CrossOutModel CrossOutModel;
    }
}
