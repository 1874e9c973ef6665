using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedDocks.FeaturedSystemConfiguration
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class FeaturedDockConfig : GameConfigBase
    {
        // ReSharper disable InconsistentNaming
        #pragma warning disable 649
        public string bingo_node;
        /// <summary>
        /// Field names follow the config's snake_case keys, so renaming them would change which
        /// values get filled.
        /// </summary>
        public string slots_node;
        public int init_state;
        public int dock_version;
        #pragma warning restore 649
        // ReSharper restore InconsistentNaming
    }
}
