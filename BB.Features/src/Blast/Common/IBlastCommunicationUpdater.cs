/*
 * Receives the models from tutorial processing, get-data and pick-cell, one update method for
 * each.
 */
using BB.Features.Blast.Common.Models;

namespace BB.Features.Blast.Common
{
    internal interface IBlastCommunicationUpdater
    {
        void UpdateProcessTutorial(BlastInfoModel model);
        void UpdateGetData(BlastDataModel model);
        void UpdatePickCell(BlastPickCellModel model);
    }
}
