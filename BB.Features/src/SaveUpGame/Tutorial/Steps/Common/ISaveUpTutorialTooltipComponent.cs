/*
 * A tooltip that raises events for Continue and Skip clicks, shows synchronously and hides
 * asynchronously; Activate returns a disposable handle.
 */
using System;
using System.Threading.Tasks;

namespace BB.Features.SaveUpGame.Tutorial.Steps.Common;

public interface ISaveUpTutorialTooltipComponent
{
    event Action ContinueClicked;

    event Action SkipClicked;

    IDisposable Activate();

    void Show();

    Task HideAsync();
}
