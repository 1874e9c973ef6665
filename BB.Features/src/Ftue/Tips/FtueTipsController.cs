/*
 * Shows a random loading tip on the canvas while the controller runs. On start it loads the tips
 * view asynchronously from a path resolved at construction. It then picks a random tip state and
 * adds the view to the canvas. On stop it removes the view, if the load got that far.
 */
using System;
using BB.Assets;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne.Components;
using Monosyne.Scene.Components;

namespace BB.Features.Ftue.Tips
{
    public class FtueTipsController : Controllers.ControllerBase
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly string _tipsPath;
        private IFtueTipsView _ftueTipsView;

        public FtueTipsController(IFtueResourcesPathResolver pathResolver, ICreateResourceCommand createResourceCommand)
        {
            _createResourceCommand = createResourceCommand;
            // The path is resolved once, in the constructor, and reused on every start.
            _tipsPath = pathResolver.GetTipsPath();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            OperationResult<IFtueTipsView> resourceResult =
                await _createResourceCommand.ExecuteAsync<IFtueTipsView>(_tipsPath, DownloadSettings.Default, StopToken);

            // A failed or cancelled load (StopToken fires on stop) leaves nothing shown and
            // nothing stored.
            if (!resourceResult.IsCompleted) return;

            // The controller may have died during the await; the new view is then disposed here,
            // since nothing else holds it.
            if (IsControllerDead)
            {
                resourceResult.Result.Dispose();
                return;
            }

            _ftueTipsView = resourceResult.Result;
            // GetTipIndex reads StatesCount from _ftueTipsView, so the field must be assigned
            // first.
            _ftueTipsView.SetTipByIndex(GetTipIndex());
            Canvas.AddChild(_ftueTipsView);
        }

        protected override void OnStop()
        {
            // Still null when loading never completed, so there is nothing to remove.
            if (_ftueTipsView != null)
            {
                Canvas.RemoveChild(_ftueTipsView, ComponentRemoveMode.TransformAtCurrent);
            }
        }

        protected override void OnDispose()
        {
        }

        private int GetTipIndex()
        {
            // Next(n) yields 0 to n-1; with 3 states the result is 0, 1 or 2, matching tip0 to
            // tip2.
            return ViewContext.View.Game.Random.Next(_ftueTipsView.StatesCount);
        }
    }
}
