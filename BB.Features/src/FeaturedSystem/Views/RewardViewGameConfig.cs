/*
 * Plain field holders for reward view settings: a layout path, separator state and sign, optional
 * external fonts and text styling. The nullable text_color lets a style leave the colour unset.
 */
namespace BB.Features.FeaturedSystem.Views
{
    using System.Collections.Generic;
    using BB.Features.FeaturedSystem.Dto;


    public class RewardViewGameConfig : GameConfigBase
    {
        public string layout_path;
        public string separator_state;
        public bool use_external_fonts;
        public string fonts_path;
        public string separator_sign;
        public TextNodeStyleConfig style_config;
    }
    
    public class TextNodeStyleConfig
    {
        public int? text_color;
        public string[] font_names;
        public Dictionary<int, int> layer_colors;
    }
}
