/*
 * Card setup: a maximum minion count plus a list of progress bar configurations, one per card id,
 * mapped from the card configs DTO.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Models
{
    public class MinionsCardConfigsModel
    {
        public readonly MinionsProgressBarConfigModel[] ProgressBarConfigs;
        public readonly int MaxMinions;

        public MinionsCardConfigsModel(int maxMinions, MinionsProgressBarConfigModel[] progressBarConfigs)
        {
            MaxMinions = maxMinions;
            ProgressBarConfigs = progressBarConfigs;
        }
    }
}
