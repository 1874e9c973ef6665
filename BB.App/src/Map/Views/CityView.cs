using System;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Map.Views
{
    /// <summary>
    /// Wraps a city scene node. A click on the city button is raised as Clicked. Lock and Unlock
    /// post state events to the inner city control node, which is also exposed as Content.
    /// </summary>
    class CityView : ContentViewBase, ICityView
    {
        private const string LevelPlaceholder = "level_placeholder";
        private const string BonusPlaceholder = "bonus_placeholder";
        private const string TicketPlaceholder = "ticket_placeholder";
        private const string AchievementsPlaceholder = "achievements_placeholder";

        private const string City = "city";
        private const string CityButton = "city_button";
        private const string Locked = "locked";
        private const string Unlocked = "unlocked";

        /// <summary>
        /// Starting with an empty handler lets Clicked be invoked without a null check.
        /// </summary>
        public event Action Clicked = () => { };

        private readonly AbstractNode _content;
        private readonly ControlNode _city;

        public CityView(AbstractNode content)
        {
            _content = content;

            _content.FindById<ButtonNode>(CityButton).Clicked += () => Clicked();

            _city = _content.FindById<ControlNode>(City);
        }

        /// <summary>
        /// Content is the inner city node, not the node passed to the constructor.
        /// </summary>
        public override ContainerNode Content { get { return _city; } }

        public void Unlock()
        {
            _city.PostEvent(Unlocked);
        }

        public void Lock()
        {
            _city.PostEvent(Locked);
        }
    }
}
