/*
 * Supplies one extra resource path for the joker feature: the folder that holds the album's main
 * sticker template.
 */
using System.Collections.Generic;
using BB.Features.Joker;
using BB.Features.Joker.Views;
using BB.Features.Albums.Common;
using ContentSystem;

namespace BB.Features.Albums.Joker.Views
{
	internal class JokerAdditionalResourcePathsProvider : IJokerAdditionalResourcePathsProvider
	{
		private readonly JokerFeatureInfo _featureInfo;
		private readonly IAlbumResourcesPathResolver _pathResolver;

		public JokerAdditionalResourcePathsProvider(JokerFeatureInfo featureInfo, IAlbumResourcesPathResolver pathResolver)
		{
			_featureInfo = featureInfo;
			_pathResolver = pathResolver;
		}

		public IEnumerable<string> GetResourcePaths()
		{
			// The template path is resolved from the feature id, and PathUtils reduces it to its
			// folder.
			yield return PathUtils.GetFolderPath(_pathResolver.GetStickerMainTemplatePath(_featureInfo.Id));
		}
	}
}
