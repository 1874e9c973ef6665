/*
 * Holds one country cell's state and pushes changes to an attached observer. Attaching an observer
 * immediately replays the current checked and selected states, and clicks are forwarded through
 * the Clicked event.
 */
using System;
using BB.Features.User.Models;

namespace BB.Features.EditProfile.Country.Models
{
	internal class SelectCountryViewModel
	{
		private bool _selected;
		private IObserver _observer;

		public CountryModel Country;
		public bool IsChecked;

		public bool Selected
		{
			get
			{
				return _selected;
			}
			set
			{
				// The observer is told only about real changes, and it is notified before the
				// field updates.
				if (_selected != value)
				{
					_observer?.OnSelectedChanged(value);
					_selected = value;
				}
			}
		}

		public IObserver Observer
		{
			get
			{
				return _observer;
			}
			// The new observer is brought up to date at once, so a freshly bound view shows the
			// current state without waiting for a change.
			set
			{
				value.OnCheckedChanged(IsChecked);
				value.OnSelectedChanged(Selected);
				_observer = value;
			}
		}

		public event Action<SelectCountryViewModel> Clicked = (a => { });

		public void RaiseClicked()
		{
			Clicked(this);
		}

		public interface IObserver
		{
			void OnCheckedChanged(bool isChecked);
			void OnSelectedChanged(bool isSelected);
		}
	}
}
