using System;
using BB.Features.PickPack.Views.Packs;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views
{
    /// <summary>
    /// Does-nothing badge view used where no benefit badge should be shown.
    /// </summary>
    class BenefitBadgeNullView : IBenefitBadgeView
    {
        /// <summary>
        /// Content is never set and stays null.
        /// </summary>
        public ContainerNode Content { get; }

        public bool IsDisposed => false;

        public void SetAmount(int amount)
        {

        }

        /// <summary>
        /// Returns the type's default instead of the object passed in, so callers get null for
        /// reference types.
        /// </summary>
        public T AddOwnership<T>(T obj) where T : IDisposable
        {
            return default(T);
        }

        public T RemoveOwnership<T>(T obj) where T : IDisposable
        {
            return default(T);
        }

        public void Dispose()
        {
        }
    }
}
