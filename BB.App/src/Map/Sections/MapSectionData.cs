/*
 * Describes one map section by its index, scene and cities. Bundle derives the download key from
 * the scene.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.City.Models;

namespace BB.App.Map.Sections
{
	public class MapSectionData
	{
		public readonly int Index;
		public readonly string Scene;
		public readonly IReadOnlyList<CityModel> Cities;

		public MapSectionData(int index, string scene, IReadOnlyList<CityModel> cities)
		{
			Index = index;
			Scene = scene;
			Cities = cities;
		}

		public string Bundle => Scene.GetContentNodeKey();
	}
}
