/*
 * Store of GradualUnlockModel instances keyed by GradualUnlockFeature, with generic overloads that
 * work with a derived model type.
 */
using BB.Features.GradualUnlock.Model;
using System.Collections.Generic;

namespace BB.Features.GradualUnlock.Infrastructure
{
	public interface IGradualUnlockRepository
	{
		/// <summary>
		/// TModel is constrained to GradualUnlockModel, so any subtype can be stored under a
		/// feature key.
		/// </summary>
		void Add<TModel>(GradualUnlockFeature key, TModel value) where TModel : GradualUnlockModel;

		bool Contains(GradualUnlockFeature key);

		/// <summary>
		/// The TryGet pair reports presence through a bool plus an out value; Get offers only its
		/// return value.
		/// </summary>
		bool TryGet(GradualUnlockFeature key, out GradualUnlockModel value);

		bool TryGet<TModel>(GradualUnlockFeature key, out TModel value) where TModel : GradualUnlockModel;

		GradualUnlockModel Get(GradualUnlockFeature key);

		IEnumerable<GradualUnlockModel> List();

		TModel Get<TModel>(GradualUnlockFeature key) where TModel : GradualUnlockModel;

		IEnumerable<TModel> List<TModel>() where TModel : GradualUnlockModel;

		/// <summary>
		/// Records that the player has visited the unlocked feature.
		/// </summary>
		void SetVisited(GradualUnlockFeature key);
	}
}
