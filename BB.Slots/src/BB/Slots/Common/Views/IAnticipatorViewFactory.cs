/*
 * Disposable factory that creates anticipator views by int id, either as an overlay or as a
 * background.
 */
using System;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views
{
    public interface IAnticipatorViewFactory : IDisposable
    {
        IAnticipatorView CreateOverlay(int id);
        IAnticipatorView CreateBackground(int id);
    }
}
