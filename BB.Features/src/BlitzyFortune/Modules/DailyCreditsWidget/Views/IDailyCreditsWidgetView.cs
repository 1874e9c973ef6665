/*
 * A widget view that hands back its show animation as an action for the caller to run, and
 * displays a timer from an expiration TimeSpan.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;
using System;

namespace BB.Features.BlitzyFortune.Modules.DailyCreditsWidget.Views
{
    internal interface IDailyCreditsWidgetView : IContentView
    {
        AbstractAction GetShowAction();

        void ShowTimer (
            TimeSpan expirationTime);
    }
}
