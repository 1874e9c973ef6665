/*
 * Holds one avatar cell's state, pushes changes to a single attached observer, and exposes a
 * Clicked event for input.
 */
using System;
using BB.Features.User.Avatar.Models;

namespace BB.Features.EditProfile.Avatar.Models
{
    public class SelectAvatarViewModel
    {
        private bool _selected;
        private IObserver _observer;

        public UserAvatarModel Avatar;
        public bool Checked;
        public bool SocialConnect;


        public bool Selected
        {
            get => _selected;
            set
            {
                // Only real changes notify the observer, and it is called before the field is
                // updated, so reading Selected inside the callback returns the old value.
                if (_selected != value)
                {
                    _observer?.OnSelectedChanged(value);
                    _selected = value;
                }
            }
        }


        public IObserver Observer
        {
            get => _observer;
            set
            {
                // A new observer immediately receives all four current values so it starts in
                // sync; setting null detaches without any calls.
                if (value != null)
                {
                    value.OnModelChanged(Avatar);
                    value.OnCheckedChanged(Checked);
                    value.OnSelectedChanged(Selected);
                    value.OnSocialConnectChanged(SocialConnect);
                }

                _observer = value;
            }
        }


        /// <summary>
        /// True when the cell is selected while Checked is false.
        /// </summary>
        public bool NewAvatarSelected => Selected && !Checked;


        /// <summary>
        /// Starts with an empty handler so that RaiseClicked never invokes null.
        /// </summary>
        public event Action<SelectAvatarViewModel> Clicked = _ => {};

        public void RaiseClicked()
        {
            Clicked.Invoke(this);
        }


        public interface IObserver
        {
            void OnModelChanged(UserAvatarModel avatar);

            void OnCheckedChanged(bool @checked);

            void OnSelectedChanged(bool selected);

            void OnSocialConnectChanged(bool active);
        }
    }
}
