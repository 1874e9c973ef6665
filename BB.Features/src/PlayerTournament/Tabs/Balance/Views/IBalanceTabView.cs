/*
 * Balance tab view and countdown view that takes factories for popup backgrounds, info and close
 * buttons, timers, item values, the logo, buttons and particles. It raises info, close and OK
 * clicks, and it shows how much more there is to collect and a typed timer. WithItemValuePoints
 * returns an IBalanceTabView, so calls can be chained.
 */
using BB.Assets;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.Utils;
using BB.Features.PlayerTournament.Common.Countdown;
using System.Collections.Generic;
using System;

namespace BB.Features.PlayerTournament.Tabs.Balance.Views
{
	public interface IBalanceTabView : IContentView, ICountdownView,
		ITournamentPopupViewSetter, ITournamentPopupInfoButtonViewSetter, ITournamentTimerViewSetter, ITournamentItemValueViewSetter, ITournamentLogoViewSetter, ITournamentButtonsViewSetter, ITournamentParticleViewSetter, ITournamentPopupCloseButtonViewSetter
	{
		event Action InfoClicked;
		event Action CloseClicked;
		event Action OkClicked;
		void HideItemValues();
		IBalanceTabView WithItemValuePoints(IDictionary<TournamentItemValueType, int> itemValuePoints);
		void SetData(int collectMoreValue);
		void SetTimer(TournamentTimerType timerType, DateTime time);
	}
}
