/*
 * Bonus label with a set-only click callback that receives a Vector2D, plus a title and a locked
 * flag.
 */
using System;
using Monosyne;

namespace BB.App.Map.Views.Labels
{
    public interface IBonusView : ILabelView
    {
        Action<Vector2D> ClickAction { set; }
        string Title { set; }
        bool Locked { set; }
    }
}
