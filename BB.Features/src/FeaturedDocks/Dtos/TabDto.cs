/*
 * Server payload for a dock tab, including its pages of items. FeaturedDocksConverter.ConvertToTab
 * turns it into a Tab, mapping the icon string to an Icon and passing the feature DTO through the
 * feature factory.
 */
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedDocks.Dtos
{
    public class TabDto
    {
        public int id;
        public string label;
        public string type;
        public string icon;
        public int max_items;
        public bool hide_link_on_empty;
        public string defaultBG;
        public PageDto[] pages;
        public bool isLocked;
        public FeatureDto feature;
        public string skinName;
        public string description;
        public TabLayoutType layoutType;
    }
}
