/*
 * Exposes the craft data context's theme name through the shared progress pass theme interface,
 * reading it again on every access instead of storing it.
 */
using BB.Features.Shared.Components.ProgressPassComponent.Application.Services;

namespace BB.Features.Craft.Common
{
    internal class CraftThemeProvider : IThemeProvider
    {
        private readonly ICraftDataProvider _craftDataProvider;

        public CraftThemeProvider(ICraftDataProvider craftDataProvider)
        {
            _craftDataProvider = craftDataProvider;
        }

        public string ThemeName => _craftDataProvider.ThemeName;
    }
}
