/*
 * Shows remaining lives as a row of "life_N" items under a "lives" layout. One animation view is
 * shared among them and moved to each life as it goes out. Lives are switched off in the reverse
 * order of being switched on. Dispose releases the shared animation view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Gacha.MiniGame.Views
{
    internal class LifesIndicator : ILifesIndicator
    {
        private const string OnState = "on";
        private const string OffState = "off";

        private const string LivesStateFormat = "lives_{0}";
        private const string LifeIdFormat = "life_{0}";

        private readonly ILifeAnimationView _lifeAnimationView;
        private readonly IControlComponentHolder[] _lifeItemStates;
        private readonly ContainerNode[] _lifeItemHolders;
        private readonly Stack<int> _activatedIndicators = new Stack<int>();

        public LifesIndicator(ContainerNode rootNode, int maxLifesCount, int attemptsLifesCount, ILifeAnimationView lifeAnimationView)
        {
            // The layout state is chosen by the maximum count. For example, a maxLifesCount of 3
            // selects "lives_3".
            rootNode.FindById<IControlComponentHolder>("lives").ToState(string.Format(LivesStateFormat, maxLifesCount));
            _lifeItemStates = rootNode.FindByIndexFormat<IControlComponentHolder>(LifeIdFormat).ToArray();
            _lifeItemHolders = rootNode.FindByIndexFormat<ContainerNode>(LifeIdFormat).ToArray();
            _lifeAnimationView = lifeAnimationView;
            // attemptsLifesCount must not exceed the number of life items found, or the loop
            // indexes past the arrays.
            SwitchOnLifes(attemptsLifesCount);
        }

        public void SwitchOffOneLife()
        {
            // Does nothing once every life has been switched off.
            if (_activatedIndicators.Count <= 0) return;
            // The stack returns the highest lit index first. For example, with 3 lives on, indices
            // 0, 1 and 2 were pushed, so the first call turns off index 2.
            var indicatorIndex = _activatedIndicators.Pop();
            // The single animation view is detached from its previous slot before being added to
            // the new one.
            if (_lifeAnimationView.HasParent())
            {
                _lifeAnimationView.RemoveFromParent();
            }

            // It is reset to default before the slot turns off and the hide state plays, so the
            // hide animation starts from a known state.
            _lifeAnimationView.Default();
            _lifeItemHolders[indicatorIndex].AddChild(_lifeAnimationView);
            _lifeItemStates[indicatorIndex].ToState(OffState);
            _lifeAnimationView.Hide();
        }

        public void Dispose()
        {
            if (_lifeAnimationView.HasParent())
            {
                // While still attached, the view is removed in dispose mode before its own Dispose
                // call.
                _lifeAnimationView.RemoveFromParent(ComponentRemoveMode.Dispose);
            }
            
            _lifeAnimationView.Dispose();
        }

        private void SwitchOnLifes(int lifesCount)
        {
            for (var i = 0; i < lifesCount; i++)
            {
                _lifeItemStates[i].ToState(OnState);
                _activatedIndicators.Push(i);
            }
        }
    }
}
