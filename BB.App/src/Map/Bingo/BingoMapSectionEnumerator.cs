/*
 * Map section enumerator for the bingo map. It feeds the base the repository's bingo sections and
 * a scene path format with one placeholder.
 */
using BB.App.Map.Sections;
using BB.Features.City;
using BB.Features.Map;

namespace BB.App.Map.Bingo
{
	public class BingoMapSectionEnumerator : MapSectionEnumerator
	{
		public BingoMapSectionEnumerator(IBingoMapSectionsRepository sectionsRepository, ICitiesRepository citiesRepository) 
			: base(citiesRepository, sectionsRepository.BingoSections)
		{
		}
	
		protected override string SectionSceneFormat => "dynamic/maps/bingo/{0}";
	}
}
