/*
 * Accepts a factory that builds an item value view for a given item value size.
 */
using BB.Assets;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using System;

namespace BB.Features.PlayerTournament.Common.ViewBuilding
{
	public interface ITournamentItemValueViewSetter
    {
        void SetItemValueViewFactory(Func<TournamentItemValueType, IContentView> viewFactory);
    }
}
