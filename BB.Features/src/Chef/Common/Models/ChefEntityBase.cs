/*
 * Gives chef entities equality by id. Two instances are equal when they are the same object, or
 * when the other object is also a ChefEntityBase<T> with an equal Id. The hash code comes from the
 * Id alone, so it agrees with Equals.
 */
using System;
using Monosyne.Scene.Components;

namespace BB.Features.Chef.Common.Models
{
    internal abstract class ChefEntityBase<T> : IChefEntityBase<T>
    {
        protected ChefEntityBase(T id)
        {
            Id = id;
        }

        public T Id { get; }

        #region Object overrides
        public override bool Equals(object obj)
        {
            if (!ReferenceEquals(this, obj))
            {
                return obj is ChefEntityBase<T> other && Equals(other);
            }

            return true;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        protected bool Equals(ChefEntityBase<T> other)
        {
            return Id.Equals(other.Id);
        }
        #endregion
    }
}
