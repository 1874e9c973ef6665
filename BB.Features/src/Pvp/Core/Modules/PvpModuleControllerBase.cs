/*
 * Controller base whose lifecycle runs through LoadAsync and Unload, while the usual controller
 * hooks are sealed and empty. LoadAsync stores the message subscriptions before starting the
 * subclass load. Unload disposes those subscriptions before the subclass unload, so Unload relies
 * on LoadAsync having run first.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Pvp.Core.Controllers.Events;
using BB.MonosyneExt;

namespace BB.Features.Pvp.Core.Modules
{
    internal abstract class PvpModuleControllerBase : BB.Controllers.ControllerBase
    {
        private IDisposable[] _subscriptions;

        public override bool HasFastInitialization => true;

        public Task<PvpModuleOperationResult> LoadAsync()
        {
            // Subscribing comes first, so messages published while OnLoadAsync is still running
            // are already handled.
            _subscriptions = SubscribeForMessages();
            return OnLoadAsync();
        }

        public PvpModuleOperationResult Unload()
        {
            _subscriptions.DisposeAll();
            return OnUnload();
        }

        protected abstract IDisposable[] SubscribeForMessages();
        protected abstract Task<PvpModuleOperationResult> OnLoadAsync();
        protected abstract PvpModuleOperationResult OnUnload();

        protected sealed override void OnInitialize()
        {
        }

        protected sealed override void OnStart()
        {
        }

        protected sealed override void OnStop()
        {
        }

        protected sealed override void OnDispose()
        {
        }
    }
}
