using System;

namespace BB.Assets
{
    /// <summary>
    /// A popup that tells when it has been shown and hidden.
    /// </summary>
    public interface IPopupViewBase
    {
        event Action Shown;

        event Action Hidden;
    }
}
