/*
 * A garden spot with no plant, identified by id and position.
 */
namespace BB.Features.Chef.Popup.Garden.Models {
	internal class ChefGardenEmptySpot : ChefGardenSpot {
		public ChefGardenEmptySpot(int id, int position) : base(id, position) {
		}

		public override bool Equals(object obj) {
			// Anything that is not a ChefGardenEmptySpot is unequal; otherwise the check is handed
			// to the typed Equals overload.
			if (ReferenceEquals(this, obj)) {
				return true;
			}
			var spot = obj as ChefGardenEmptySpot;
			return spot != null && Equals(spot);
		}

		// ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
		public override int GetHashCode() {
			// Hashing is left to the base class.
			return base.GetHashCode();
		}
	}
}
