/*
 * Supplies the progress-pass component with the pick crab theme, reading it from the data provider
 * on every access so it follows the latest game data.
 */
using BB.Features.Shared.Components.ProgressPassComponent.Application.Services;

namespace BB.Features.PickCrab.Common
{
    internal class PickCrabThemeProvider : IThemeProvider
    {
        private readonly IPickCrabDataProvider _pickCrabDataProvider;

        public PickCrabThemeProvider(IPickCrabDataProvider pickCrabDataProvider)
        {
            _pickCrabDataProvider = pickCrabDataProvider;
        }

        public string ThemeName => _pickCrabDataProvider.ThemeName;
    }
}
