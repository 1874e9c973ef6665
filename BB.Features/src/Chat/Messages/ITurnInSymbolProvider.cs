using BB.Features.Chat.Messages.Views;

namespace BB.Features.Chat.Messages
{
    /// <summary>
    /// Loads turn-in symbols; Load comes first.
    /// </summary>
    public interface ITurnInSymbolProvider
    {
        void Load();

        TurnInSymbolWrapper GetTurnInSymbol(int id);

    }
}
