/*
 * Supplies the theme name as a read-only string.
 */
using Core;

namespace BB.Features.Shared.Components.ProgressPassComponent.Application.Services
{
    internal interface IThemeProvider
    {
        string ThemeName { get; }
    }
}
