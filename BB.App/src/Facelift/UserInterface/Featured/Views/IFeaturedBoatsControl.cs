using System;
using System.Collections.Generic;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.App.Facelift.UserInterface.Featured.Views
{
    /// <summary>
    /// The row of featured boats, which moves, slows down and stops at the pier.
    /// </summary>
    public interface IFeaturedBoatsView : IContentView
    {
        event Action MainBoatClicked;
        /// <summary>
        /// The int argument identifies which boat in Boats was clicked.
        /// </summary>
        event Action<int> BoatClicked;

        IFeaturedBoatsControl Control { get; }

        /// <summary>
        /// Position of the boats in pier (where to stop when boats are slowing down)
        /// </summary>
        Vector2D PierPosition { get; }

        /// <summary>
        /// Position to start slowing down
        /// </summary>
        Vector2D SlowDownStartPosition { get; }

        Vector2D Position { get; set; }
        IReadOnlyList<IFeaturedBoatComponent> Boats { get; }
        /// <summary>
        /// Pulse used to drive the boat movement frame by frame.
        /// </summary>
        IFramePulse FramePulse { get; }

        void SlowDown();
        void Stop();
        void Move();
    }

    /// <summary>
    /// Horizontal motion state of the boat row: its position, velocity and deceleration.
    /// </summary>
    public interface IFeaturedBoatsControl
    {
        float InitialPosition { get; }
        /// <summary>
        /// Velocity is measured in screens per second, not pixels.
        /// </summary>
        float BoatVelocityScreenPerSecond { get; set; }
        float BoatDeceleration { get; set; }

        float HorizontalPosition { get; set; }
        int MainBoatWidth { get; }
        int BoatsWidth { get; }

        void SetOffscreenPosition();
        /// <summary>
        /// Moves the boats back toward InitialPosition rather than jumping there.
        /// </summary>
        void ChaseInitialPosition();
    }
}
