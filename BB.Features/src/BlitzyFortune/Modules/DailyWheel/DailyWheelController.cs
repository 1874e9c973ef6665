/*
 * Shows the daily wheels and sends a spin request when the player taps spin. If the wheels model
 * has wheels, OnInitialize builds the wheel view, hooks its spin event and attaches it to the
 * placeholder. A click disables the button and sends one context entry per wheel through a network
 * strategy that can show popups. A cancelled request re-enables the button; any other result goes
 * to the converter. _wheelView stays null when there are no wheels, so the stop and dispose steps
 * check it first.
 */
using BB.Controllers;
using BB.Features.BlitzyFortune.Communication;
using BB.Features.BlitzyFortune.Modules.DailyWheel.Common;
using BB.Features.BlitzyFortune.Modules.DailyWheel.Communication.Models;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using System.Collections.Generic;
using System.Linq;
using BB.Features.ErrorHandling;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.BlitzyFortune.Modules.DailyWheel
{
    internal class DailyWheelController : ControllerBase
    {
        /// <summary>
        /// Carries the three values the constructor copies into readonly fields.
        /// </summary>
        public class Parameters
        {
            public string Skin;
            public WheelsModel Wheels;
            public ContainerNode WheelPlaceholder;

            public Parameters(string skin, WheelsModel wheels, ContainerNode wheelPlaceholder)
            {
                Skin = skin;
                Wheels = wheels;
                WheelPlaceholder = wheelPlaceholder;
            }
        }

        /// <summary>
        /// Only the Elite facade is requested from the factory; its IsSubscriptionActive is passed
        /// to the view factory.
        /// </summary>
        private readonly ISubscriptionFacade _eliteSubscriptionFacade;
        private readonly IDailyWheelViewFactory _dailyWheelViewFactory;
        private readonly IBlitzyFortuneApi _blitzyFortuneApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFunc;
        private readonly IDailyWheelConverter _dailyWheelConverter;

        private readonly string _skin;
        private readonly WheelsModel _wheels;
        private readonly ContainerNode _wheelPlaceholder;

        /// <summary>
        /// Set only in OnInitialize, and only when wheels exist.
        /// </summary>
        private Views.IOuterWheelView _wheelView;

        public DailyWheelController(Parameters parameters, Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory,
            IDailyWheelViewFactory dailyWheelViewFactory, IBlitzyFortuneApi blitzyFortuneApi, Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFunc,
            IDailyWheelConverter dailyWheelConverter)
        {
            _eliteSubscriptionFacade = subscriptionFacadeFactory(SubscriptionType.Elite);
            _dailyWheelViewFactory = dailyWheelViewFactory;
            _blitzyFortuneApi = blitzyFortuneApi;
            _networkExecutionStrategyBuilderFunc = networkExecutionStrategyBuilderFunc;
            _dailyWheelConverter = dailyWheelConverter;
            _skin = parameters.Skin;
            _wheels = parameters.Wheels;
            _wheelPlaceholder = parameters.WheelPlaceholder;
        }

        protected override void OnInitialize()
        {
            // Without wheels no view is created and no spin handler is attached, so spins cannot
            // be requested.
            if (!_wheels.HasWheels)
                return;

            _wheelView = _dailyWheelViewFactory.CreateWheels(_skin, _wheels, _eliteSubscriptionFacade.IsSubscriptionActive);

            _wheelView.SpinButtonClicked += OnSpinClicked;

            // OnStop detaches this content from the same placeholder.
            _wheelPlaceholder.AddChild(_wheelView.Content);
        }

        protected override void OnStart()
        {
        }

        protected override void OnStop()
        {
            // Stop only detaches the content; the handler is unhooked and the view disposed in
            // OnDispose.
            if (_wheelView != null)
                _wheelPlaceholder.RemoveChild(_wheelView.Content);
        }

        protected override void OnDispose()
        {
            if (_wheelView == null)
                return;

            _wheelView.SpinButtonClicked -= OnSpinClicked;
            _wheelView.Dispose();
        }

        private async void OnSpinClicked()
        {
            // The button is made inactive before the request and is turned back on here only when
            // the request is cancelled.
            _wheelView.SetSpinButtonInactive();
            IReadOnlyDictionary<string, string>[] context;
            OperationResult<Communication.Dto.DailyWheelSpinResponse> spinResult;
            // The child context is disposed when this block ends, after the awaited request, so
            // popups shown during the request use a context that lasts only that long.
            using (var childContext = ViewContext.CreateChild())
            {
                // The array has two entries, inner wheel first and outer wheel second.
                context = GetSpinRequestContext(_wheels.InnerWheel, _wheels.OuterWheel);
                // A new strategy is built for each click: it shows a connection-lost popup when
                // there is no internet and an error popup for recoverable exceptions, and it runs
                // the spin call under StopToken.
                spinResult = await _networkExecutionStrategyBuilderFunc()
                    .ShowConnectionLostPopupIfNoInternet(childContext, StopToken)
                    .ShowErrorPopupIfRecoverableException(Errors.BlitzyFortuneFreeSpinError, childContext, StopToken)
                    .Build<Communication.Dto.DailyWheelSpinResponse>()
                    .ExecuteAsync(() => _blitzyFortuneApi.SpinDailyWheelAsync(context), StopToken);
            }

            if (spinResult.IsCancelled)
            {
                _wheelView.SetSpinButtonActive();
                return;
            }

            // Reached for any result that is not cancelled, so the converter receives the
            // response.
            _dailyWheelConverter.ConvertSpinResults(spinResult.Result);
        }

        /// <summary>
        /// Each wheel becomes one read-only dictionary with keys "wheelType" and "hash"; for
        /// example, a type whose ToString gives "Outer" is sent as "outer".
        /// </summary>
        private static IReadOnlyDictionary<string, string>[] GetSpinRequestContext(params WheelModel[] wheels)
        {
            return wheels
                .Select(w => new Dictionary<string, string>
                {
                    {"wheelType", w.WheelConfiguration.Type.ToString().ToLowerInvariant()},
                    {"hash",w.WheelConfiguration.Hash}
                }.AsReadOnly()).ToArray();
        }
    }
}
