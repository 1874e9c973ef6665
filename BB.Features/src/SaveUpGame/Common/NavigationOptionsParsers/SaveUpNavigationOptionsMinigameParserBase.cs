/*
 * Base for per-game option parsers. Each instance answers only for the game type it was built with
 * and returns false for any other, which lets the navigation handler move on to the next parser.
 */
namespace BB.Features.SaveUpGame.Common.NavigationOptionsParsers
{
    public abstract class SaveUpNavigationOptionsMinigameParserBase : ISaveUpNavigationOptionsParser
    {
        private readonly SaveUpGameType _currentGameType;

        protected abstract bool TryParse(int id, string options, out SaveUpData data);
        
        protected SaveUpNavigationOptionsMinigameParserBase(SaveUpGameType currentGameType)
        {
            _currentGameType = currentGameType;
        }
        
        public bool TryParse(SaveUpGameType gameType, int id, string options, out SaveUpData data)
        {
            if (gameType != _currentGameType)
            {
                data = null;
                return false;
            }

            return TryParse(id, options, out data);
        }
    }
}
