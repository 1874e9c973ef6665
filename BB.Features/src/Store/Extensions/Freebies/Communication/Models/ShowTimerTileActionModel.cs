/*
 * Action telling the tile to count down to NextCollectTime. The converter has already adjusted
 * that time to server time.
 */
using System;

namespace BB.Features.Store.Extensions.Freebies.Communication.Models
{
    internal class ShowTimerTileActionModel : TileActionModel
    {
        public readonly DateTime NextCollectTime;

        public ShowTimerTileActionModel(DateTime nextCollectTime)
        {
            NextCollectTime = nextCollectTime;
        }
    }
}
