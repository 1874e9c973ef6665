/*
 * Holds two factories: one builds a selection round view of a given type, and the other creates a
 * round controller under a parent, runs it on a canvas and returns its result asynchronously.
 */
using BB.Controllers;
using BB.Slots.Features.SelectionGames.Controllers;
using BB.Slots.Features.SelectionGames.Models;
using BB.Slots.Features.SelectionGames.Views;
using Core;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Slots.Features.SelectionGames.Services
{
    internal interface ISelectionRoundViewFactory<TView> where TView : ISelectionRoundView
    {
        TView CreateRoundView();
    }
    internal interface ISelectionRoundFactory
    {
        /// <summary>
        /// TRound must be a SelectionRoundController over the same TView, TModel and TPick, so the
        /// compiler rejects parameters whose view or model type does not match the round.
        /// </summary>
        Task<OperationResult<SelectionRoundResultBase>> CreateAndRunAsync
            <TRound, TView, TModel, TPick>(ControllerBase parent, ContainerNode canvas, SelectionRoundParams<TView, TModel> parameters)
            where TRound : SelectionRoundController<TView, TModel, TPick>
            where TView : ISelectionRoundView
            where TModel : ISelectionRoundModel
            where TPick : ISelectionPickModel;
    }
}
