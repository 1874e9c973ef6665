/*
 * Builds the featured boats row from its scene. The row is made of a main boat at index 0 plus
 * extra boats that start hidden. It reads the pier and slow-down positions from marker nodes, and
 * exposes the row position as the boats container's position, so all boats move together. It
 * creates the FeaturedBoatsControl that animates the row and forwards animation commands to every
 * boat.
 */
using BB.MonosyneExt.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.App.Facelift.UserInterface.Featured.Views
{
    internal class FeaturedBoatsView : ContentView, IFeaturedBoatsView
    {
        private readonly Monosyne.Scene.V3.ContainerNode _boatsContainer;

        public event Action MainBoatClicked = delegate { };

        public event Action<int> BoatClicked = delegate { };

        private readonly IFeaturedBoatComponent[] _boats;

        public FeaturedBoatsView(Monosyne.Scene.V3.ContainerNode content, IHierarchicContentManager contentManager,
            ScreenManager screenManager)
            : base(content, contentManager)
        {
            _boatsContainer = content.FindByIdAndVerify<Monosyne.Scene.V3.ContainerNode>("fd_boats_layout");

            // Both marker positions are read once here; moving the markers later does not affect
            // the control.
            PierPosition = content.FindByIdAndVerify<AbstractNode>("stop_point").TransformModel.Position;
            SlowDownStartPosition = content.FindByIdAndVerify<AbstractNode>("slow_down_point").TransformModel.Position;

            // Collects the nodes matching boat_{0} starting at index 0; the code below needs at
            // least one match.
            BoundsLayoutElementNode[] boats = content.FindByIndexFormat<BoundsLayoutElementNode>("boat_{0}", 0).ToArray();

            _boats = new IFeaturedBoatComponent[boats.Length];
            _boats[0] = new FeaturedBoatComponent(boats[0]);
            // Only the first boat raises MainBoatClicked, without an index.
            _boats[0].Clicked += () => MainBoatClicked();

            for (var i = 1; i < boats.Length; i++)
            {
                // Extra boats start hidden and so do not count toward BoatsWidth until shown.
                var boat = new FeaturedBoatComponent(boats[i]) { Visible = false };
                // Copies the loop variable because a for loop's variable is shared across
                // iterations, and every handler would otherwise see its final value.
                var boatIndex = i;
                boat.Clicked += () => BoatClicked(boatIndex);

                _boats[i] = boat;
            }

            // Must be assigned before the control is created, because its constructor subscribes
            // to FramePulse.
            FramePulse = content.GetFramePulse();
            var fbControl = new FeaturedBoatsControl(this, screenManager);
            // Registered with AddOwnership; the control's Dispose is what removes its frame pulse
            // handler.
            AddOwnership(fbControl);
            Control = fbControl;
        }

        public IFeaturedBoatsControl Control { get; }
        public IFramePulse FramePulse { get; }
        public Vector2D PierPosition { get; }
        public Vector2D SlowDownStartPosition { get; }

        public IReadOnlyList<IFeaturedBoatComponent> Boats => _boats;

        public Vector2D Position
        {
            get => _boatsContainer.TransformModel.Position;
            // Moves the whole container, so all boats shift together, and FeaturedBoatsControl
            // drives this through HorizontalPosition.
            set => _boatsContainer.TransformModel.Position = value;
        }

        public void SlowDown()
        {
            _boats.ForEach(x => x.SlowDown());
        }

        public void Stop()
        {
            _boats.ForEach(x => x.Stop());
        }

        public void Move()
        {
            _boats.ForEach(x => x.Move());
        }
    }
}
