#pragma warning disable CS0649

namespace BB.App.Facelift.World.Ambient.Dto
{
    public class AnimationGroupDto
    {
        public int weight;
        public string asset;
        public bool embedded;
    }
    
    public class AnimationsConfigDto
    {
        public int sectionOrder;
        public int initialDelayMin;
        public int initialDelayMax;
        public int coolDownMin;
        public int coolDownMax;
        public int probability;
        /// <summary>
        /// Jagged array: each inner array is one group of alternative animations, and the outer
        /// array lists the groups.
        /// </summary>
        public AnimationGroupDto[][] animationGroups;
    }
    
    public class WorldAmbientAnimationsDto
    {
        public int maxAmountOfAnimations;
        public AnimationsConfigDto[] animationConfigs;
    }
}
