/*
 * Two ways of flagging a set, by its id, as seen: SendSetIsSeen and MarkSetAsSeen.
 */
namespace BB.Features.Albums.Common.Layout.Set
{
    internal interface IStickerSetSynchonizer
    {
        void SendSetIsSeen(int setId);

        void MarkSetAsSeen(int setId);
    }
}
