/*
 * Piggy data view with a Unit result that raises PiggyBroken and CollectClicked, shows a credit
 * amount, awaits a credit animation and exposes a FlightSource node.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Models.Piggy;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    public interface IPiggyBreakPopup : IPiggyDataContentView, IContentViewWithResult<Unit>, ICancallable
    {
        event Action PiggyBroken;
        event Action CollectClicked;

        AbstractNode FlightSource { get; }

        void ShowCredits(long amount);
        Task AnimateCreditAsync();
    }
}
