/*
 * Powerup widget hooks for tutorial overlays: sun and finger views can be added and removed, and
 * Clicked reports taps.
 */
using System;
using BB.Assets;

namespace BB.Features.Ftue.PowerupStore {
    internal interface IFtuePowerupWidgetComponent {
        event Action Clicked;
        void AddSun(IContentView sun);
        void AddFinger(IContentView finger);
        void RemoveSun(IContentView sun);
        void RemoveFinger(IContentView finger);
    }
}
