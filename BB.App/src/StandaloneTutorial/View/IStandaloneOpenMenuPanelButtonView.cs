using System;
using BB.Assets;
using BB.Controllers;

namespace BB.App.StandaloneTutorial.View
{
    /// <summary>
    /// The side button that opens the tutorial's menu panel; back navigation clicks it too.
    /// </summary>
    internal interface IStandaloneOpenMenuPanelButtonView : IContentView, ICancallable
    {
        event Action Clicked;
    }
}
