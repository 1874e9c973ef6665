/*
 * Declares a processor of three asynchronous messages. Each takes a cancellation token and
 * resolves to its own result type rather than a raw DTO. Compared with the API interface, it adds
 * cancellation, and the choose-road call also carries an expected left progress value.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.StoryTrail.Common.Communication.Dto;
using BB.Bingo.RoomModules.StoryTrail.Common.Communication.Processor.Result;
using Core;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Communication.Processor
{
    internal interface IStoryTrailMessageProcessor
    {
        /// <summary>
        /// expectedLeftProgress is passed next to the road id, and the signature alone does not
        /// show how it is compared.
        /// </summary>
        Task<StoryTrailChooseRoadMessageResult> ProcessChooseRoadMessageAsync(int roadId,
                                                                              int expectedLeftProgress,
                                                                              CancellationToken token);

        Task<StoryTrailCheckUpdateMessageResult> ProcessCityUpdateMessageAsync(CancellationToken token);

        Task<StoryTrailGetQuestMessageResult> ProcessGetQuestMessageAsync(int cycle,
                                                                          CancellationToken token);
    }
}
