/*
 * Immutable models for world ambient animations, built by AmbientAnimationsDataProcessor. A
 * WorldAmbientAnimationsModel holds a concurrency limit and a list of configs. Each config pairs
 * an island index and a trigger with groups of weighted animations. The trigger's delay ranges and
 * percent probability are read by AmbientAnimationRandom.WaitNextTriggerAsync. A group's
 * TotalWeight is the range for NextAnimationIndex's weighted draw. AmbientAnimationIndex carries
 * three positions that travel through the play event. Lists are stored as given, with no copy and
 * no validation.
 */
using System.Collections.Generic;
using System.Linq;

namespace BB.App.Facelift.World.Ambient.Models
{
    public class AmbientAnimationConfig
    {
        public readonly int IslandIndex;
        public readonly AmbientAnimationTrigger Trigger;
        public readonly IReadOnlyList<AmbientAnimationGroup> Groups;

        public AmbientAnimationConfig(int islandIndex, AmbientAnimationTrigger trigger, IReadOnlyList<AmbientAnimationGroup> groups)
        {
            IslandIndex = islandIndex;
            Trigger = trigger;
            Groups = groups;
        }
    }

    public class AmbientAnimationGroup
    {
        /// <summary>
        /// Summed once in the constructor; for example, weights 1 and 4 give 5, and an empty list
        /// gives 0. The sum does not follow later changes to the list it was built from.
        /// </summary>
        public readonly int TotalWeight;
        public readonly IReadOnlyList<AmbientAnimationModel> Animations;

        public AmbientAnimationGroup(IReadOnlyList<AmbientAnimationModel> animations)
        {
            TotalWeight = animations.Sum(x => x.Weight);
            Animations = animations;
        }
    }
    
    /// <summary>
    /// Three indices published through AmbientAnimationsEventAggregator.PlayAsync to name the
    /// animation to play.
    /// </summary>
    public class AmbientAnimationIndex
    {
        public readonly int ConfigIndex;
        public readonly int GroupIndex;
        public readonly int AnimationIndex;

        public AmbientAnimationIndex(int configIndex, int groupIndex, int animationIndex)
        {
            ConfigIndex = configIndex;
            GroupIndex = groupIndex;
            AnimationIndex = animationIndex;
        }
    }

    public class AmbientAnimationModel
    {
        public readonly string Asset;
        /// <summary>
        /// A larger weight makes the animation more likely to be picked within its group.
        /// </summary>
        public readonly int Weight;
        public readonly bool Embedded;

        public AmbientAnimationModel(string asset, int weight, bool embedded)
        {
            Asset = asset;
            Weight = weight;
            Embedded = embedded;
        }
    }

    public class AmbientAnimationTrigger
    {
        public readonly int MinInitialDelay;
        public readonly int MaxInitialDelay;
        public readonly int MinCooldown;
        public readonly int MaxCooldown;
        /// <summary>
        /// Compared as a percent against a roll from 0 to 99.
        /// </summary>
        public readonly int Probability;

        public AmbientAnimationTrigger(int minInitialDelay, int maxInitialDelay, int minCooldown, int maxCooldown, int probability)
        {
            MinInitialDelay = minInitialDelay;
            MaxInitialDelay = maxInitialDelay;
            MinCooldown = minCooldown;
            MaxCooldown = maxCooldown;
            Probability = probability;
        }
    }

    public class WorldAmbientAnimationsModel
    {
        /// <summary>
        /// Taken as given from maxAmountOfAnimations in the settings.
        /// </summary>
        public readonly int MaxConcurrentAnimations;
        public readonly IReadOnlyList<AmbientAnimationConfig> Configs;

        public WorldAmbientAnimationsModel(int maxConcurrentAnimations, IReadOnlyList<AmbientAnimationConfig> configs)
        {
            MaxConcurrentAnimations = maxConcurrentAnimations;
            Configs = configs;
        }
    }
}
