/*
 * Drives a balls-left badge by switching named states on a control holder found under the id
 * "xtg". SetBallsLeft accepts a count only if it lies within the ViewConst range and only while
 * the view has a parent. It then picks one of two animation variants from a per-count duration
 * table and from the count parsed out of the "view_States" holder's current state. Hide switches
 * to the "invisible" state. The info provider's Config must be set before SetBallsLeft runs,
 * because the duration lookup reads its XToGoType.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BB.Assets;
using BB.Bingo.RoomModules.XToGo.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.XToGo.Round.Views
{
    internal class XToGoView : UiControl, IXToGoView
    {
        private readonly IXToGoInfoProvider         _xToGoInfoProvider;
        /// <summary>
        /// Maps a ball count, negated for one config type, to a duration. A missing key counts as
        /// zero.
        /// </summary>
        private readonly Dictionary<int, TimeSpan>  _canChangeStateDic = new Dictionary<int, TimeSpan>(7);

        protected readonly IControlComponentHolder ViewStates;

        public XToGoView(ContainerNode              rootNode,
                         Monosyne.Content.IHierarchicContentManager  contentManager,
                         IXToGoInfoProvider         xToGoInfoProvider)
            : base(rootNode, contentManager)
        {
            ViewStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("xtg");
            _xToGoInfoProvider = xToGoInfoProvider;
        }


        public void SetBallsLeft(int balls)
        {
            if (IsBallValueValid(balls) && this.HasParent())
            {
                _rootNode.Visible = true;
                // Picks variant 1 when a positive duration is stored for this count and the parsed
                // current count is not zero, and variant 2 otherwise. For example, balls 3 with no
                // stored duration gives the state "3_left_2".
                int animtionId = GetDuration(balls) > TimeSpan.Zero && GetBallsLeft() != 0 ? 1 : 2;
                ViewStates.ToState($"{balls}_left_{animtionId}");
            }
        }

        public void Hide()
        {
            ViewStates.ToState("invisible");
        }


        protected bool IsBallValueValid(int value)
        {
            return value >= ViewConst.MinValidBalls && value <= ViewConst.MaxValidBalls;
        }


        private int GetBallsLeft()
        {
            IControlComponentHolder ccHolder = _rootNode.FindByIdAndVerify<IControlComponentHolder>("view_States");
            if (ccHolder.CurrentControl == null)
            {
                throw new InvalidOperationException("view_States has no current state!");
            }

            string ccName = ccHolder.CurrentControl.Id;
            const string expectedPrefix = "left_";
            Debug.Assert(ccName.StartsWith(expectedPrefix), $"view_States current name:{ccName}");
            // Parses the text after "left_", so "left_4" gives 4. A non-numeric rest throws. The
            // prefix check runs only as a debug assertion.
            return int.TryParse(ccName.Substring(expectedPrefix.Length), out int balls)
                ? balls
                : throw new InvalidOperationException($"view_States current state{ccName} is invalid!");
        }

        private TimeSpan GetDuration(int ballsLeft)
        {
            // For XToGoType.Ws the key is negated, so that type's entries live under negative
            // counts.
            var key = _xToGoInfoProvider.Config.XToGoType == XToGoType.Ws ? -ballsLeft : ballsLeft;
            return _canChangeStateDic.TryGetValue(key, out var duration) ? duration : TimeSpan.Zero;
        }
    }
}
