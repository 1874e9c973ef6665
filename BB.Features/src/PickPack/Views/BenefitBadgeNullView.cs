/*
 * No-op badge view: Content stays null, SetAmount and Dispose do nothing, and IsDisposed stays
 * false even after Dispose.
 */
using System;
using BB.Features.PickPack.Views.Packs;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views
{
    class BenefitBadgeNullView : IBenefitBadgeView
    {
        public ContainerNode Content { get; }

        public bool IsDisposed => false;

        public void SetAmount(int amount)
        {

        }

        /// <summary>
        /// Returns the object passed in without taking ownership of it.
        /// </summary>
        public T AddOwnership<T>(T obj) where T : IDisposable
        {
            return obj;
        }

        /// <summary>
        /// Like AddOwnership, this hands the object straight back without releasing anything.
        /// </summary>
        public T RemoveOwnership<T>(T obj) where T : IDisposable
        {
            return obj;
        }

        public void Dispose()
        {
        }
    }
}
