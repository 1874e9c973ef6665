/*
 * Wraps a row of page-indicator bullets. The constructor wires every button found with the bul_
 * index prefix to raise BulletClicked with that button's own index. Separate state holders show
 * how many bullets appear and which one is active.
 */
using System;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.External.TiersTablePopup
{
    internal class ChefTiersTableBulletsComponent
    {
        /// <summary>
        /// It starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event Action<int> BulletClicked = _ => { };

        private readonly IControlComponentHolder _bulletsCountStates;
        private readonly IControlComponentHolder _bulletsActivator;
        private int _activeBulletId;

        public int ActiveBulletId
        {
            get => _activeBulletId;
            set
            {
                // Setting the id also switches the activator state, so an id of 2 selects
                // active_2.
                _activeBulletId = value;
                _bulletsActivator.ToState($"active_{_activeBulletId}");
            }
        }

        public ChefTiersTableBulletsComponent(ContainerNode bulletsContainer)
        {
            _bulletsCountStates = bulletsContainer.FindById<IControlComponentHolder>("bullets");
            _bulletsActivator = bulletsContainer.FindById<IControlComponentHolder>("bullets_activator");
            
            var bullets = bulletsContainer.FindIndexed<AbstractButtonNode>("bul_");
            foreach (var id in bullets.Keys)
                bullets[id].Clicked += () => BulletClicked(id);
        }

        public void SetBulletsCount(int count)
        {
            _bulletsCountStates.ToState($"bulletcount_{count}");
        }
    }
}
