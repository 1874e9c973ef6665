/*
 * Supplies the progress-pass theme name as the text of the current Blast theme id held by the data
 * context.
 */
using BB.Features.Shared.Components.ProgressPassComponent.Application.Services;

namespace BB.Features.Blast.Common
{
    internal class BlastThemeProvider : IThemeProvider
    {
        private readonly IBlastDataContext _dataContext;

        public BlastThemeProvider(IBlastDataContext dataContext)
        {
            _dataContext = dataContext;
        }

        public string ThemeName => _dataContext.ThemeId.ToString();
    }
}
