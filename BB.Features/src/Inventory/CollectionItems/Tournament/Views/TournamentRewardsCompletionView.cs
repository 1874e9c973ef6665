/*
 * Drives the crown-and-gems scene object from the tournament_crown.object resource by turning
 * crown levels, jewel lists and dates into named events. These events go to the state machines of
 * child control nodes. InitializeComponents resolves every child node by id, with the date text
 * looked up inside the crown_text node. All other methods dereference those fields, so they must
 * run after it. SetJevels goes through a fixed jewel-to-gem map built in the constructor, while
 * SetCrown switches directly on the level. Each event also has an _Async twin that returns the
 * Task from SendEventAsync.
 */
using System;
using System.Collections.Generic;
using ContentSystem.Scenes;
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.Features;
using BB.Utils;
using PackageAttributes;
using System.Threading.Tasks;
using Monosyne.Fsm;
using BB.UI;

namespace BB.Features.Inventory.CollectionItems.Tournament.Views
{
	[global::PackageAttributes.SceneResourceAttribute("builtin/features/inventory/inventory", "tournament_crown.object")]
	public class TournamentRewardsCompletionView : global::BB.Assets.UiControl, global::BB.Features.Inventory.CollectionItems.Tournament.Views.ITournamentRewardsCompletionView
    {
        /// <summary>
        /// Maps each Jewel to the method that sends "static" to that jewel's gem node. It is filled
        /// once in the constructor and read only by SetJevels.
        /// </summary>
        private readonly Dictionary<Jewel, Action> _showJewelActions;
        /// <summary>
        /// Receives the crown-level events default, bronze, silver, gold, platinum and elite.
        /// </summary>
        private ControlNode _crown;
        /// <summary>
        /// Twelve gem nodes, one for each entry in _showJewelActions. Each gem takes the "empty"
        /// and "static" events.
        /// </summary>
        private ControlNode _gem_121;
        private ControlNode _gem_129;
        private ControlNode _gem_128;
        private ControlNode _gem_130;
        private ControlNode _gem_131;
        private ControlNode _gem_126;
        private ControlNode _gem_127;
        private ControlNode _gem_124;
        private ControlNode _gem_132;
        private ControlNode _gem_125;
        private ControlNode _gem_122;
        private ControlNode _gem_123;
        /// <summary>
        /// Switches between hide, show and showFinal. _text_date is found inside this node and
        /// holds the formatted date.
        /// </summary>
        private ControlNode _crown_text;
        private MultilineBitmapTextNode _text_date;

        public TournamentRewardsCompletionView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Safe to build before InitializeComponents runs, because the delegates hold only
            // method references. The gem fields are read when a delegate is invoked, not when the
            // map is created.
            _showJewelActions = new Dictionary<Jewel, Action>
            {
                { Jewel.Generosilty, Gem_132_Static },
                { Jewel.Power, Gem_122_Static},
                { Jewel.Honor, Gem_123_Static},
                { Jewel.Glory, Gem_124_Static},
                { Jewel.Luck, Gem_125_Static},
                { Jewel.Immortality, Gem_126_Static},
                { Jewel.Hope, Gem_127_Static},
                { Jewel.Influence, Gem_130_Static},
                { Jewel.Compassion, Gem_131_Static},
                { Jewel.Persistence, Gem_128_Static},
                { Jewel.Success, Gem_129_Static},
                { Jewel.Victory, Gem_121_Static}

            };
        }

        /// <summary>
        /// Sends exactly one crown event chosen by level. A CrownLevel value outside the six listed
        /// cases falls to default, and no event is sent.
        /// </summary>
        public void SetCrown(CrownLevel level)
        {
            switch(level)
            {
                case CrownLevel.Default:
                    Crown_Default();
                    break;
                case CrownLevel.Bronze:
                    Crown_Bronze();
                    break;
                case CrownLevel.Silver:
                    Crown_Silver();
                    break;
                case CrownLevel.Gold:
                    Crown_Gold();
                    break;
                case CrownLevel.Platinum:
                    Crown_Platinum();
                    break;
                case CrownLevel.Elite:
                    Crown_Elite();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sends "static" to the gem of each listed jewel, in array order. Gems not in the array
        /// are sent nothing, not even "empty". An empty array does nothing and a null array throws
        /// NullReferenceException. A jewel with no map entry throws KeyNotFoundException from the
        /// dictionary indexer. Duplicates just resend the same event.
        /// </summary>
        public void SetJevels(Jewel[] jewels)
        {
            foreach (var jewel in jewels)
            {
                _showJewelActions[jewel].Invoke();
            }
        }

        /// <summary>
        /// Sends "show" to the text node and then writes the date formatted by
        /// ToShortMonthOrdinalDayYear. ShowFinalDate differs only in sending "showFinal".
        /// </summary>
        public void ShowDate(DateTime date)
        {
            Crown_text_Show();
            _text_date.SetText(date.ToShortMonthOrdinalDayYear());
        }

        public void ShowFinalDate(DateTime date)
        {
            Crown_text_ShowFinal();
            _text_date.SetText(date.ToShortMonthOrdinalDayYear());
        }

        /// <summary>
        /// Sends only "hide". The previous date text stays in _text_date until the next ShowDate or
        /// ShowFinalDate overwrites it.
        /// </summary>
        public void HideDate()
        {
            Crown_text_Hide();
        }

        #region crown
        /// <summary>
        /// Each crown state has a synchronous helper that sends the event straight to
        /// _crown.StateMachine. It also has an _Async helper that returns the Task from
        /// SendEventAsync for the same node and event name.
        /// </summary>
        private void Crown_Default()
        {
            _crown.StateMachine.SendEvent("default");
        }

        private Task Crown_Default_Async()
        {
            return SendEventAsync(_crown, "default");
        }

        private void Crown_Bronze()
        {
            _crown.StateMachine.SendEvent("bronze");
        }

        private Task Crown_Bronze_Async()
        {
            return SendEventAsync(_crown, "bronze");
        }

        private void Crown_Silver()
        {
            _crown.StateMachine.SendEvent("silver");
        }

        private Task Crown_Silver_Async()
        {
            return SendEventAsync(_crown, "silver");
        }

        private void Crown_Gold()
        {
            _crown.StateMachine.SendEvent("gold");
        }

        private Task Crown_Gold_Async()
        {
            return SendEventAsync(_crown, "gold");
        }

        private void Crown_Platinum()
        {
            _crown.StateMachine.SendEvent("platinum");
        }

        private Task Crown_Platinum_Async()
        {
            return SendEventAsync(_crown, "platinum");
        }

        private void Crown_Elite()
        {
            _crown.StateMachine.SendEvent("elite");
        }

        private Task Crown_Elite_Async()
        {
            return SendEventAsync(_crown, "elite");
        }
        #endregion

        #region gem_121
        /// <summary>
        /// Every gem has the same four helpers: "empty" and "static", each in synchronous and
        /// _Async form. The event strings go to the node's state machine exactly as written here.
        /// </summary>
        private void Gem_121_Empty()
        {
            _gem_121.StateMachine.SendEvent("empty");
        }

        private Task Gem_121_Empty_Async()
        {
            return SendEventAsync(_gem_121, "empty");
        }

        /// <summary>
        /// Mapped to Jewel.Victory in the constructor.
        /// </summary>
        private void Gem_121_Static()
        {
            _gem_121.StateMachine.SendEvent("static");
        }

        private Task Gem_121_Static_Async()
        {
            return SendEventAsync(_gem_121, "static");
        }
        #endregion

        #region gem_129
        private void Gem_129_Empty()
        {
            _gem_129.StateMachine.SendEvent("empty");
        }

        private Task Gem_129_Empty_Async()
        {
            return SendEventAsync(_gem_129, "empty");
        }

        /// <summary>
        /// Mapped to Jewel.Success in the constructor.
        /// </summary>
        private void Gem_129_Static()
        {
            _gem_129.StateMachine.SendEvent("static");
        }

        private Task Gem_129_Static_Async()
        {
            return SendEventAsync(_gem_129, "static");
        }
        #endregion
        #region gem_128
        private void Gem_128_Empty()
        {
            _gem_128.StateMachine.SendEvent("empty");
        }

        private Task Gem_128_Empty_Async()
        {
            return SendEventAsync(_gem_128, "empty");
        }

        /// <summary>
        /// Mapped to Jewel.Persistence in the constructor.
        /// </summary>
        private void Gem_128_Static()
        {
            _gem_128.StateMachine.SendEvent("static");
        }

        private Task Gem_128_Static_Async()
        {
            return SendEventAsync(_gem_128, "static");
        }
        #endregion
        #region gem_130
        private void Gem_130_Empty()
        {
            _gem_130.StateMachine.SendEvent("empty");
        }

        private Task Gem_130_Empty_Async()
        {
            return SendEventAsync(_gem_130, "empty");
        }

        /// <summary>
        /// Mapped to Jewel.Influence in the constructor.
        /// </summary>
        private void Gem_130_Static()
        {
            _gem_130.StateMachine.SendEvent("static");
        }

        private Task Gem_130_Static_Async()
        {
            return SendEventAsync(_gem_130, "static");
        }
        #endregion
        #region gem_131
        private void Gem_131_Empty()
        {
            _gem_131.StateMachine.SendEvent("empty");
        }

        private Task Gem_131_Empty_Async()
        {
            return SendEventAsync(_gem_131, "empty");
        }

        /// <summary>
        /// Mapped to Jewel.Compassion in the constructor.
        /// </summary>
        private void Gem_131_Static()
        {
            _gem_131.StateMachine.SendEvent("static");
        }

        private Task Gem_131_Static_Async()
        {
            return SendEventAsync(_gem_131, "static");
        }
        #endregion
        #region gem_126
        private void Gem_126_Empty()
        {
            _gem_126.StateMachine.SendEvent("empty");
        }

        private Task Gem_126_Empty_Async()
        {
            return SendEventAsync(_gem_126, "empty");
        }

        /// <summary>
        /// Mapped to Jewel.Immortality in the constructor.
        /// </summary>
        private void Gem_126_Static()
        {
            _gem_126.StateMachine.SendEvent("static");
        }

        private Task Gem_126_Static_Async()
        {
            return SendEventAsync(_gem_126, "static");
        }
        #endregion
        #region gem_127
        private void Gem_127_Empty()
        {
            _gem_127.StateMachine.SendEvent("empty");
        }

        private Task Gem_127_Empty_Async()
        {
            return SendEventAsync(_gem_127, "empty");
        }

        /// <summary>
        /// Mapped to Jewel.Hope in the constructor.
        /// </summary>
        private void Gem_127_Static()
        {
            _gem_127.StateMachine.SendEvent("static");
        }

        private Task Gem_127_Static_Async()
        {
            return SendEventAsync(_gem_127, "static");
        }
        #endregion
        #region gem_124
        private void Gem_124_Empty()
        {
            _gem_124.StateMachine.SendEvent("empty");
        }

        private Task Gem_124_Empty_Async()
        {
            return SendEventAsync(_gem_124, "empty");
        }

        /// <summary>
        /// Mapped to Jewel.Glory in the constructor.
        /// </summary>
        private void Gem_124_Static()
        {
            _gem_124.StateMachine.SendEvent("static");
        }

        private Task Gem_124_Static_Async()
        {
            return SendEventAsync(_gem_124, "static");
        }
        #endregion
        #region gem_132
        private void Gem_132_Empty()
        {
            _gem_132.StateMachine.SendEvent("empty");
        }

        private Task Gem_132_Empty_Async()
        {
            return SendEventAsync(_gem_132, "empty");
        }

        /// <summary>
        /// Mapped to Jewel.Generosilty in the constructor.
        /// </summary>
        private void Gem_132_Static()
        {
            _gem_132.StateMachine.SendEvent("static");
        }

        private Task Gem_132_Static_Async()
        {
            return SendEventAsync(_gem_132, "static");
        }
        #endregion
        #region gem_125
        private void Gem_125_Empty()
        {
            _gem_125.StateMachine.SendEvent("empty");
        }

        private Task Gem_125_Empty_Async()
        {
            return SendEventAsync(_gem_125, "empty");
        }

        /// <summary>
        /// Mapped to Jewel.Luck in the constructor.
        /// </summary>
        private void Gem_125_Static()
        {
            _gem_125.StateMachine.SendEvent("static");
        }

        private Task Gem_125_Static_Async()
        {
            return SendEventAsync(_gem_125, "static");
        }
        #endregion
        #region gem_122
        private void Gem_122_Empty()
        {
            _gem_122.StateMachine.SendEvent("empty");
        }

        private Task Gem_122_Empty_Async()
        {
            return SendEventAsync(_gem_122, "empty");
        }

        /// <summary>
        /// Mapped to Jewel.Power in the constructor.
        /// </summary>
        private void Gem_122_Static()
        {
            _gem_122.StateMachine.SendEvent("static");
        }

        private Task Gem_122_Static_Async()
        {
            return SendEventAsync(_gem_122, "static");
        }
        #endregion
        #region gem_123
        private void Gem_123_Empty()
        {
            _gem_123.StateMachine.SendEvent("empty");
        }

        private Task Gem_123_Empty_Async()
        {
            return SendEventAsync(_gem_123, "empty");
        }

        /// <summary>
        /// Mapped to Jewel.Honor in the constructor.
        /// </summary>
        private void Gem_123_Static()
        {
            _gem_123.StateMachine.SendEvent("static");
        }

        private Task Gem_123_Static_Async()
        {
            return SendEventAsync(_gem_123, "static");
        }
        #endregion

        #region crown_text
        /// <summary>
        /// The text node has three events: hide, show and showFinal. HideDate, ShowDate and
        /// ShowFinalDate each send exactly one of them through the synchronous helpers.
        /// </summary>
        private void Crown_text_Hide()
        {
            _crown_text.StateMachine.SendEvent("hide");
        }

        private Task Crown_text_Hide_Async()
        {
            return SendEventAsync(_crown_text, "hide");
        }

        private void Crown_text_Show()
        {
            _crown_text.StateMachine.SendEvent("show");
        }

        private Task Crown_text_Show_Async()
        {
            return SendEventAsync(_crown_text, "show");
        }

        private void Crown_text_ShowFinal()
        {
            _crown_text.StateMachine.SendEvent("showFinal");
        }

        private Task Crown_text_ShowFinal_Async()
        {
            return SendEventAsync(_crown_text, "showFinal");
        }
        #endregion

        /// <summary>
        /// Assigns every node field before calling base.InitializeComponents. The crown, gem and
        /// text nodes are searched from _rootNode, but text_date is searched under _crown_text. So
        /// _crown_text must be assigned before that lookup, and text_date must sit inside that node
        /// in the scene.
        /// </summary>
        protected override void InitializeComponents()
        {
    		_crown = _rootNode.FindById<ControlNode>("crown");
    		_gem_121 = _rootNode.FindById<ControlNode>("gem_121");
    		_gem_129 = _rootNode.FindById<ControlNode>("gem_129");
    		_gem_128 = _rootNode.FindById<ControlNode>("gem_128");
    		_gem_130 = _rootNode.FindById<ControlNode>("gem_130");
    		_gem_131 = _rootNode.FindById<ControlNode>("gem_131");
    		_gem_126 = _rootNode.FindById<ControlNode>("gem_126");
    		_gem_127 = _rootNode.FindById<ControlNode>("gem_127");
    		_gem_124 = _rootNode.FindById<ControlNode>("gem_124");
    		_gem_132 = _rootNode.FindById<ControlNode>("gem_132");
    		_gem_125 = _rootNode.FindById<ControlNode>("gem_125");
    		_gem_122 = _rootNode.FindById<ControlNode>("gem_122");
    		_gem_123 = _rootNode.FindById<ControlNode>("gem_123");
    		_crown_text = _rootNode.FindById<ControlNode>("crown_text");
            // If crown_text were not found, this call would throw, because the lookup goes through
            // the _crown_text reference.
            _text_date = _crown_text.FindById<MultilineBitmapTextNode>("text_date");
            base.InitializeComponents();
		}
	}
}
