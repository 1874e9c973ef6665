/*
 * Holds the retention milestone days, config name and rescue flag, and works out the last
 * milestone day lazily as the largest entry, e.g. milestones {3, 7, 14} give 14.
 */
using System;
using System.Linq;

namespace BB.Features.BlitzyFortune.Modules.Retention.Communication.Models
{
    internal class RetentionConfigurationModel
    {
        public readonly int[] Milestones;
        public readonly string ConfigName;
        public readonly bool ProgressRescueEnabled;
        private readonly Lazy<int> _finalMilestoneDay;

        public RetentionConfigurationModel(int[] milestones, string configName, bool progressRescueEnabled)
        {
            Milestones = milestones;
            ConfigName = configName;
            ProgressRescueEnabled = progressRescueEnabled;
            // Runs on the first read of FinalMilestoneDay; Max throws at that point if Milestones
            // is null or empty.
            _finalMilestoneDay = new Lazy<int>(() => Milestones.Max());
        }

        public int FinalMilestoneDay => _finalMilestoneDay.Value;
    }
}
