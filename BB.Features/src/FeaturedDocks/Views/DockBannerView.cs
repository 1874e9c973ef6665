/*
 * Drives a dock banner made of three sub-banners (new, classic and closing), each a ControlNode
 * whose state machine takes "default" or "show" events. Every public As method first calls
 * AsDefault, which sends "default" to all three, so at most one sub-banner shows afterwards.
 * AsElite, AsSale and AsHighRoller stop after that reset and show none of them. AsClosing also
 * writes the remaining time into the closing banner as a number and a unit text. The node fields
 * stay null until InitializeComponents has run, so the As methods depend on it having run first.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Utils;
using PackageAttributes;

namespace BB.Features.FeaturedDocks.Views
{

    // This class defines the view for the dock banner.
    [SceneResource("builtin/hud/featured_menu", "dock_banners.object")]
    public class DockBannerView : UiControl, IBannerView
    {
        /// <summary>
        /// Singular and plural label pairs given to ToQuantity, which picks one based on the count.
        /// </summary>
        const string DayLeft = "Day Left!";
        const string DaysLeft = "Days Left!";
        const string HourLeft = "Hour Left!";
        const string HoursLeft = "Hours Left!";

        ControlNode _banner_classic;
        ControlNode _banner_new;
        ControlNode _banner_closing;
        BitmapTextNode _title;
        BitmapTextNode _tf_num;
        BitmapTextNode _tf_sub;

        /// <summary>
        /// Holds the three "default" senders so AsDefault can reset every sub-banner in one loop.
        /// Adding a sub-banner means adding its sender here.
        /// </summary>
        private readonly Action[] _bannerDefaultActions;

        public DockBannerView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _bannerDefaultActions = new Action[]
            {
                Banner_new_Default,
                Banner_classic_Default,
                Banner_closing_Default
            };
        }

        // This method activates a state where the banner asks the player to unlock the tab.
        public void AsNew()
        {
            AsDefault();
            Banner_new_Show();
        }

        // This method activates a state where the banner says the user has unlocked Elite Dice.
        public void AsElite()
        {
            AsDefault();
        }

        // This method activates a state where the banner says there is a limited time offer on the tab.
        public void AsSale(TimeSpan time, string header = "")
        {
            AsDefault();
        }

        // This method activates a state where the banner says a limited time tab is about to end.
        public void AsClosing(TimeSpan time)
        {
            AsDefault();
            Banner_closing_Show();

            // Rounds up to whole hours first. For example, 25.2 hours becomes 26 hours, so Days is
            // 1 and the banner shows days. 0.3 hours becomes 1 hour, shown as 1 hour. 36 hours
            // shows 1 day, because the leftover hours are dropped.
            TimeSpan newtime = TimeSpan.FromHours(Math.Ceiling(time.TotalHours));

            // A day or more is shown only as whole days. Anything shorter is shown as hours, which
            // is at most 23 after the rounding.
            if (newtime.Days >= 1)
            {
                _tf_num.SetText(newtime.Days.ToString());
                _tf_sub.SetText(newtime.Days.ToQuantity(DayLeft, DaysLeft));
            }
            else
            {
                _tf_num.SetText(newtime.Hours.ToString());
                _tf_sub.SetText(newtime.Hours.ToQuantity(HourLeft, HoursLeft));
            }
        }

        // This method activates a state where the banner asks the user to check the tab's offers.
        public void AsClassic()
        {
            AsDefault();
            Banner_classic_Show();
        }

        public void AsHighRoller()
        {
            AsDefault();
        }

        // This method activates the default state of the banner.
        public void AsDefault()
        {
            foreach (var action in _bannerDefaultActions)
            {
                action();
            }
        }

        #region Monosyne fsm actions
            private void Banner_classic_Default()
            {
                _banner_classic.StateMachine.SendEvent("default");
            }
        
            /// <summary>
            /// Each async variant sends the same event as its sync twin, through SendEventAsync,
            /// and returns that task so a caller can await it.
            /// </summary>
            private Task Banner_classic_Default_Async()
            {
                return this.SendEventAsync(_banner_classic, "default");
            }
        
            private void Banner_classic_Show()
            {
                _banner_classic.StateMachine.SendEvent("show");
            }
        
            private Task Banner_classic_Show_Async()
            {
                return this.SendEventAsync(_banner_classic, "show");
            }
        
            private void Banner_new_Default()
            {
                _banner_new.StateMachine.SendEvent("default");
            }
        
            private Task Banner_new_Default_Async()
            {
                return this.SendEventAsync(_banner_new, "default");
            }
        
            private void Banner_new_Show()
            {
                _banner_new.StateMachine.SendEvent("show");
            }
        
            private Task Banner_new_Show_Async()
            {
                return this.SendEventAsync(_banner_new, "show");
            }
        
            private void Banner_closing_Default()
            {
                _banner_closing.StateMachine.SendEvent("default");
            }
        
            private Task Banner_closing_Default_Async()
            {
                return this.SendEventAsync(_banner_closing, "default");
            }
        
            private void Banner_closing_Show()
            {
                _banner_closing.StateMachine.SendEvent("show");
            }
        
            private Task Banner_closing_Show_Async()
            {
                return this.SendEventAsync(_banner_closing, "show");
            }
        #endregion

        protected override void InitializeComponents()
        {
            // The sub-banners are looked up from the root, and their text nodes are then looked up
            // inside the sub-banner that owns them.
            _banner_classic = _rootNode.FindById<ControlNode>("banner_classic");
            _banner_new = _rootNode.FindById<ControlNode>("banner_new");
            _banner_closing = _rootNode.FindById<ControlNode>("banner_closing");

            _title = _banner_new.FindById<BitmapTextNode>("title");
            _tf_num = _banner_closing.FindById<BitmapTextNode>("tf_num");
            _tf_sub = _banner_closing.FindById<BitmapTextNode>("tf_sub");
            // The base initialization runs after this class's fields are assigned.
            base.InitializeComponents();
        }

    }
}
