namespace BB.Bingo.RoomModules.Pvp.Common.RoundSummary
{
    using System;
    using System.Collections.Generic;
    using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
    using Room.Round.Common;
    
    internal class PvpStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly Func<PvpProgressStateParameters, PvpProgressState> _createProgressStateFunc;
        private readonly IPvpInfoProvider _moduleInfoProvider;

        public PvpStatesFactory(IPvpInfoProvider moduleInfoProvider, Func<PvpProgressStateParameters, PvpProgressState> createProgressStateFunc)
        {
            _moduleInfoProvider = moduleInfoProvider;
            _createProgressStateFunc = createProgressStateFunc;
        }

        /// <summary>
        /// This is an iterator, so IsActive is checked when the result is enumerated. An inactive
        /// module gives an empty sequence; an active one gives exactly one progress state.
        /// </summary>
        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            if (!_moduleInfoProvider.IsActive)
            {
                yield break;
            }
            
            yield return _createProgressStateFunc(PvpProgressStateParameters.Default);
        }
    }
}
