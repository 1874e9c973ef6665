/*
 * Drives the wild daub countdown meter. SetTotalTime sets the progress bar's range in
 * milliseconds, Update sets the bar to the time remaining, and ShowAsync, ShowGlow and Hide send
 * named events to the state machines of the panel and glow nodes. InitializeComponents must run
 * before any of these, because it looks up the nodes they use.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Bingo.RoomModules.WildDaub.PowerUp.View
{
    [SceneResource("builtin/bingo/bingo_modules/power_ups/wild_daub", "meter_panel#.object")]
    internal class ProgressView : UiControl, IProgressView
	{
        /// <summary>
        /// Full duration cached by SetTotalTime; Update subtracts the elapsed time from it.
        /// </summary>
        private float _totalMilliseconds;
        
        private ControlNode _meter_panel;
        private ControlNode _glow;
        private ProgressBarNode _meter_progress;
        private RasterizerNode _clip;

		public ProgressView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
		}

		public void SetTotalTime(TimeSpan time) {
            _totalMilliseconds = (float) time.TotalMilliseconds;
			// The bar starts at 0 with a range from 0 to the total; for example, 10 s gives a
			// maximum of 10000.
			_meter_progress.Numeric.SetValues(0, 0, (float)time.TotalMilliseconds);
		}

		/// <summary>
		/// The returned task comes from SendEventAsync for the panel's "appear" event, so awaiting
		/// it waits on that transition.
		/// </summary>
		public Task ShowAsync() {
		    return Meter_panel_Appear_Async();
		}

		public void ShowGlow() {
		 	Glow_Anima();
		}

	    public void Update(TimeSpan time) {
	        // time is the elapsed time, so the meter drains. With a 10000 ms total and 2.5 s
	        // elapsed, the value becomes 10000 - 2500 = 7500.
	        _meter_progress.Numeric.Value = _totalMilliseconds - (float) time.TotalMilliseconds;
        }

	    /// <summary>
	    /// Sends "dissapear" without waiting; the event name must match the state machine's
	    /// spelling exactly.
	    /// </summary>
	    public void Hide() {
	        Meter_panel_Dissapear();
	    }

	    /// <summary>
	    /// Each helper below comes in a pair: the plain version fires its event and returns at
	    /// once, and the _Async version returns the task from SendEventAsync for the same event.
	    /// </summary>
	    private void Meter_panel_Appear() {
	        _meter_panel.StateMachine.SendEvent("appear");
	    }

	    private Task Meter_panel_Appear_Async() {
	        return SendEventAsync(_meter_panel, "appear");
	    }
        
        private void Meter_panel_Static() {
            _meter_panel.StateMachine.SendEvent("static");
        }

        private Task Meter_panel_Static_Async() {
            return SendEventAsync(_meter_panel, "static");
        }
        
        private void Meter_panel_Dissapear() {
            _meter_panel.StateMachine.SendEvent("dissapear");
        }

        private Task Meter_panel_Dissapear_Async() {
            return SendEventAsync(_meter_panel, "dissapear");
        }
        
        private void Glow_Default() {
            _glow.StateMachine.SendEvent("default");
        }

        private Task Glow_Default_Async() {
            return SendEventAsync(_glow, "default");
        }
        
        private void Glow_Anima() {
            _glow.StateMachine.SendEvent("anima");
        }

        private Task Glow_Anima_Async() {
            return SendEventAsync(_glow, "anima");
        }
        
        protected override void InitializeComponents()
        {
            // Nodes are found by id down a chain: the glow and progress bar inside the panel, and
            // the clip inside the bar. The fields are set before base initialization runs.
            _meter_panel = _rootNode.FindById<ControlNode>("meter_panel");
            _glow = _meter_panel.FindById<ControlNode>("glow");
            _meter_progress = _meter_panel.FindById<ProgressBarNode>("meter_progress");
            _clip = _meter_progress.FindById<RasterizerNode>("clip");

            base.InitializeComponents();
        }
	}
}
