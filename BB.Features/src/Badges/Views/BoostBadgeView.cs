/*
 * Drives a boost badge scene by sending named events to the state machines of its nodes.
 * InitializeComponents finds the nodes by id under the root. The public members then pick the
 * background colour, place an icon, fill one or two text lines and play the show, static or hide
 * states. Each text setter first shows the text block and switches it to single-line or
 * double-line, so the layout matches the number of lines written.
 */
namespace BB.Features.Badges.Views
{
    using BB.Assets;
    using ContentSystem.Scenes;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using MonosyneExt;
    using PackageAttributes;

    /// <summary>
    /// Scene folder and object file this view is bound to.
    /// </summary>
    [SceneResource("builtin/features/badges/boost", "badge_boost.object")]
    public class BoostBadgeView : UiControl, IBoostBadgeView
    {
        /// <summary>
        /// The fields are nested as in InitializeComponents: _text_states lies under _tf_hours, and
        /// both text nodes lie under _text_states.
        /// </summary>
        private ControlNode _boost;
        private ControlNode _bg_states;
        private ContainerNode _icon_ph;
        private ControlNode _tf_hours;
        private ControlNode _text_states;
        private TtfTextNode2 _tf_num;
        private TtfTextNode2 _tf_sub;
        
        public BoostBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Starts on the blue background. This relies on _bg_states already being found when
            // the constructor body runs.
            BackStyle = BoostBackgroundStyleType.Normal;
        }
        
        /// <summary>
        /// Write-only. Critical gives red, RoomRelatedGlobalBoost gives lilac, and any other value,
        /// Normal included, gives blue.
        /// </summary>
        public BoostBackgroundStyleType BackStyle
        {
            set
            {
                switch (value)
                {
                    case BoostBackgroundStyleType.Critical:
                        Bg_states_Red();
                        break;
                    case BoostBackgroundStyleType.RoomRelatedGlobalBoost:
                        Bg_states_Lilac();
                        break;
                    default:
                        Bg_states_Blue();
                        break;
                }   
            }
        }
        
        /// <summary>
        /// Adds the icon without removing earlier children, so calling this twice leaves two icons
        /// in the placeholder.
        /// </summary>
        public void SetIconView(IBoostIconView view)
        {
            _icon_ph.AddChild(view);
        }

        /// <summary>
        /// Returns this so calls can be chained. Only _tf_num is written, and _tf_sub keeps
        /// whatever it held.
        /// </summary>
        public IBoostBadgeView WithTitle(string title)
        {
            Tf_hours_Show();
            Text_states_SingleLine();
            _tf_num.SetText(title);
            
            return this;
        }

        /// <summary>
        /// Shows the block in its two-line state, then writes the title and the description.
        /// </summary>
        public IBoostBadgeView WithTitleAndDescription(string title, string description)
        {
            Tf_hours_Show();
            Text_states_DoubleLine();
            _tf_num.SetText(title);
            _tf_sub.SetText(description);

            return this;
        }

        /// <summary>
        /// Plays the hide state and returns the task from SendEventAsync, so a caller can await the
        /// end.
        /// </summary>
        public System.Threading.Tasks.Task ShowHideAnimationAsync()
        {
            return Boost_Hide_Async();
        }

        public void ShowStatic()
        {
            Boost_Static();
        }

        /// <summary>
        /// Ignores timeS and only shows the text block.
        /// </summary>
        public void SetTimeLeft(long timeS)
        {
            Tf_hours_Show();
        }
        
        /// <summary>
        /// Sends the show event without waiting for it to finish.
        /// </summary>
        public void ShowAppearanceAnimation()
        {
            Boost_Show();
        }

        #region Helpers
        
        /// <summary>
        /// Each helper sends one event to one node's state machine. The _Async forms go through
        /// SendEventAsync and return its task, and the others do not wait.
        /// </summary>
        private void Boost_Static()
        {
            _boost.StateMachine.SendEvent("static");
        }
        
        private System.Threading.Tasks.Task Boost_Static_Async()
        {
            return SendEventAsync(_boost, "static");
        }
        
        private void Boost_Hide()
        {
            _boost.StateMachine.SendEvent("hide");
        }
        
        private System.Threading.Tasks.Task Boost_Hide_Async()
        {
            return SendEventAsync(_boost, "hide");
        }
        
        private void Boost_Show()
        {
            _boost.StateMachine.SendEvent("show");
        }
        
        private System.Threading.Tasks.Task Boost_Show_Async()
        {
            return SendEventAsync(_boost, "show");
        }

        private void Bg_states_Blue()
        {
            _bg_states.StateMachine.SendEvent("blue");
        }
        
        private System.Threading.Tasks.Task Bg_states_Blue_Async()
        {
            return SendEventAsync(_bg_states, "blue");
        }

        private void Bg_states_Red()
        {
            _bg_states.StateMachine.SendEvent("red");
        }
        
        private System.Threading.Tasks.Task Bg_states_Red_Async()
        {
            return SendEventAsync(_bg_states, "red");
        }

        private void Bg_states_Lilac()
        {
            _bg_states.StateMachine.SendEvent("lilac");
        }
        
        private System.Threading.Tasks.Task Bg_states_Lilac_Async()
        {
            return SendEventAsync(_bg_states, "lilac");
        }

        private void Tf_hours_Hide()
        {
            _tf_hours.StateMachine.SendEvent("hide");
        }
        
        private System.Threading.Tasks.Task Tf_hours_Hide_Async()
        {
            return SendEventAsync(_tf_hours, "hide");
        }
        
        private void Tf_hours_Show()
        {
            _tf_hours.StateMachine.SendEvent("show");
        }
        
        private System.Threading.Tasks.Task Tf_hours_Show_Async()
        {
            return SendEventAsync(_tf_hours, "show");
        }
        
        private void Text_states_DoubleLine()
        {
            _text_states.StateMachine.SendEvent("double_line");
        }
        
        private System.Threading.Tasks.Task Text_states_DoubleLine_Async()
        {
            return SendEventAsync(_text_states, "double_line");
        }
        
        private void Text_states_SingleLine()
        {
            _text_states.StateMachine.SendEvent("single_line");
        }
        
        private System.Threading.Tasks.Task Text_states_SingleLine_Async()
        {
            return SendEventAsync(_text_states, "single_line");
        }

        /// <summary>
        /// Looks nodes up from the top down, each search starting under a node found before it, so
        /// the order of these lines matters. Then it calls the base.
        /// </summary>
        protected override void InitializeComponents()
        {
            _boost = _rootNode.FindById<ControlNode>("boost");
            _bg_states = _boost.FindById<ControlNode>("bg_states");
            _icon_ph = _boost.FindById<ContainerNode>("icon_ph");
            _tf_hours = _boost.FindById<ControlNode>("tf_hours");
            _text_states = _tf_hours.FindById<ControlNode>("text_states");
            _tf_num = _text_states.FindById<TtfTextNode2>("tf_num");
            _tf_sub = _text_states.FindById<TtfTextNode2>("tf_sub");
                
            base.InitializeComponents();
        }

        
        #endregion
    }
}
