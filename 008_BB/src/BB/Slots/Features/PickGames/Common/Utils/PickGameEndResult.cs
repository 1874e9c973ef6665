using BB.Animation.V2;
using BB.Features.Payments;
using BB.Features.Payments.Extensions;
using BB.Services.Navigation;
using BB.Slots.Common.Controllers.Props;
using BB.Slots.Common.Player.Status;
using BB.Slots.Common.Views.Extensions.ModuleView;
using BB.Slots.Common.Views.Popups;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Models.Converters;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using Core;
using Fibers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Etc;
using XLog;

namespace BB.Slots.Features.PickGames.Common.Utils
{
    /// <summary>
    /// Which collect button ended the game.
    /// </summary>
    public enum PickGameEndResult
    {
        Collect,
        CollectAndShare,
    }
}
