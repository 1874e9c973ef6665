/*
 * The credits-to-coins converter popup. It reports convert, increase and decrease presses as
 * events and receives its balance, amounts and button states through write-only properties.
 */
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;
using System;

namespace BB.Features.Credits.CreditsToCoinsConverter.Views
{
    public interface ICreditsConverterPopup : IContentViewWithResult<Unit>, IDisposableOwner, ICancallable
    {
        event Action ConvertClicked;
        event Action IncreaseClicked;
        event Action DecreaseClicked;
        /// <summary>
        /// The repeat events carry a bool flag, unlike the single-press events, which carry
        /// nothing.
        /// </summary>
        event Action<bool> IncreaseRepeated;
        event Action<bool> DecreaseRepeated;

        bool ConvertEnabled { set; }
        bool IncreaseEnabled { set; }
        bool DecreaseEnabled { set; }

        long Balance { set; }
        long Coins { set; }
        long Credits { set; }
    }
}
