using System;
using BB.Features.Chef.Domain.Models;
using BB.Features.Infra;

namespace BB.Features.Chef.Popup.Pantry.PantryPasses
{
    /// <summary>
    /// Wraps a pantry pass model and orders passes for display: active ones come first, and passes
    /// in the same group are ordered by earliest end time.
    /// </summary>
    internal class ChefPantryPassViewModel : ViewModelBase, IComparable<ChefPantryPassViewModel>
    {
        public readonly ChefPantryPassModel PantryPass;

        public ChefPantryPassViewModel(ChefPantryPassModel pantryPass)
        {
            PantryPass = pantryPass;
        }

        public int CompareTo(ChefPantryPassViewModel other)
        {
            // A null other sorts before this instance.
            if (other == null)
            {
                return 1;
            }

            // Arguments are reversed so active sorts first: with this active and other inactive,
            // false.CompareTo(true) gives -1.
            var res = other.PantryPass.IsActive.CompareTo(PantryPass.IsActive);
            if (res != 0)
            {
                return res;
            }

            // Within the same activity group, an earlier EndTime comes first.
            return PantryPass.EndTime.CompareTo(other.PantryPass.EndTime);
        }
    }
}
