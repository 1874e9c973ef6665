/*
 * Registers the album implementations of the joker feature's services and views, then loads the
 * layout module for the given album. The data facade is one instance per lifetime scope, so the
 * command that fills it and the view-model factory and title provider that read it see the same
 * data. The two item views are externally owned. An album id with no layout case adds no layout
 * registrations.
 */
using BB.Features.Joker.Communication;
using BB.Features.Joker.Views;
using BB.Features.Joker.Views.Items;
using BB.Features.Composition.Infra;
using BB.Features.Joker.Views.Items.Data;
using BB.Features.Albums.Composition;
using BB.Features.Albums.Joker.Communication;
using BB.Features.Albums.Joker.Infra;
using BB.Features.Albums.Joker.Views;
using BB.Features.Albums.Joker.Views.Items.Data;
using Ioc;

namespace BB.Features.Albums.Joker.Composition
{
	internal class JokerAlbumModule : ICompositionModule
    {
	    private readonly AlbumId _albumId;

	    public JokerAlbumModule(AlbumId albumId)
	    {
		    _albumId = albumId;
	    }
	    
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IJokerGetDataCommand, AlbumJokerGetDataCommand>();
            
            builder.Register<IJokerItemViewsFactory, JokerAlbumItemViewsFactory>();
            builder.Register<IJokerPageItemViewModelFactory, JokerAlbumPageItemViewModelFactory>();
            builder.Register<IJokerItemViewBinder, JokerAlbumItemViewBinder>();
            // One instance per lifetime scope is what lets the data written by
            // AlbumJokerGetDataCommand reach every reader in that scope.
            builder.Register<IJokerAlbumDataFacade, JokerAlbumDataFacade>().InstancePerLifetimeScope();
            builder.Register<IJokerItemTitleProvider, JokerAlbumItemTitleProvider>();
            builder.Register<IJokerAdditionalResourcePathsProvider, JokerAdditionalResourcePathsProvider>();

            // The container leaves the disposal of these views to the code that resolves them.
            builder.Register<IJokerAlbumSelectionItemView, JokerAlbumSelectionItemView>().ExternallyOwned();
            builder.Register<IJokerAlbumExchangeItemView, JokerAlbumExchangeItemView>().ExternallyOwned();
            
            LoadLayoutScope(_albumId, builder);
        }

        private static void LoadLayoutScope(AlbumId albumId, ContainerBuilder builder)
        {
	        ICompositionModule compositionModule = null;
	        switch (albumId)
	        {
		        case AlbumId.Holiday:
			        compositionModule = new HolidayAlbumLayoutModule();
			        break;
		        case AlbumId.BlitzysTale:
			        compositionModule = new BlitzysTaleLayoutModule();
			        break;
		        case AlbumId.Album4:
			        compositionModule = new Album4LayoutModule();
			        break;
	        }

	        // Only Holiday, BlitzysTale and Album4 have a layout module; for any other id,
	        // compositionModule stays null and nothing is loaded.
	        compositionModule?.Load(builder);
        }
    }
}
