/*
 * Declares ways to put an overlay or spinner over a view context or a container node. There is no
 * hide member; each call returns an IDisposable handle instead.
 */
using System;
using Monosyne.Scene.V3;

namespace BB.Controllers
{
    public interface IOverlayFactory
    {
        IDisposable Show(IViewContext viewContext, OverlaySettings settings);

        IDisposable Show(ContainerNode view, OverlaySettings settings);

        /// <summary>
        /// highlightTargets is a params array, so a caller may pass no targets at all.
        /// </summary>
        IDisposable ShowHighlighted(ContainerNode view, OverlaySettings settings, params AbstractNode[] highlightTargets);

        IDisposable ShowSpinner(ContainerNode view);
        IDisposable ShowSpinner(ContainerNode view, string text);

        IDisposable ShowSpinnerWithOverlay(ContainerNode view);
    }
}
