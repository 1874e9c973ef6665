/*
 * Handles game links whose destination encodes a save-up game id, a game type and optional
 * options. The destination is parsed immediately, and a failed parse reports the link as not
 * handled. Otherwise the returned result holds a delegate that, when run, builds SaveUpData by
 * trying each registered options parser in turn. It then opens the game as a deep link,
 * interrupting the parent popup.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.SaveUpGame.Commands;
using BB.Features.SaveUpGame.Common.NavigationOptionsParsers;
using BB.Utils;

namespace BB.Features.SaveUpGame.Common
{
    internal class SaveUpGameNavigationHandler : ISaveUpGameNavigationHandler
    {
        private readonly IEnumerable<ISaveUpNavigationOptionsParser> _saveUpNavigationOptionsParsers;
        private readonly IOpenSaveUpGameCommand _openSaveUpGameCommand;

        public SaveUpGameNavigationHandler(
            IEnumerable<ISaveUpNavigationOptionsParser> saveUpNavigationOptionsParsers, 
            IOpenSaveUpGameCommand openSaveUpGameCommand)
        {
            _saveUpNavigationOptionsParsers = saveUpNavigationOptionsParsers;
            _openSaveUpGameCommand = openSaveUpGameCommand;
        }
        
        public LinkActionHandlingResult Navigate(ControllerBase controller, GameLinkAction action, IViewContext viewContext, CancellationToken token)
        {
            if (TryParseDestination(action.Destination, out var id, out var gameType, out var options))
            {
                // SaveUpData is built inside the delegate, so the parsers run only when the link
                // action is actually executed.
                return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt, () =>
                {
                    var saveUpData = CreateSaveUpData(gameType, id, options);
                    
                    return _openSaveUpGameCommand.ExecuteAsync(controller, gameType, saveUpData, SaveUpGameSource.DeepLink, viewContext, token);
                });
            }

            return LinkActionHandlingResult.NotHandledResult;
        }

        private static bool TryParseDestination(string destination, out int id, out SaveUpGameType gameType, out string options)
        {
            // Example: "12_3_a:1,b:2" gives id 12, game type 3 and options "a:1,b:2". "12_3" gives
            // null options, and "12" or "x_3" do not match.
            var regex = new Regex(@"^(?<id>\d+)_(?<gameType>\d+)(_(?<options>.+))?$");

            var match = regex.Match(destination);

            if (!match.Success)
            {
                id = 0;
                gameType = default;
                options = null;
                return false;
            }

            // int.Parse throws OverflowException when the digits exceed the int range, for example
            // a twelve-digit id. The game type number is cast without checking that it names a
            // defined value.
            id = int.Parse(match.Groups["id"].Value);
            gameType = (SaveUpGameType) int.Parse(match.Groups["gameType"].Value);
            var optionsGroup = match.Groups["options"];
            options = optionsGroup.Success ? optionsGroup.Value : null;

            return true;
        }
                
        private SaveUpData CreateSaveUpData(SaveUpGameType gameType, int id, string options)
        {
            if (!options.IsNullOrEmpty())
            {
                // The first parser that accepts wins, so the enumeration order of the registered
                // parsers matters when several accept the same game type.
                foreach (var saveUpNavigationOptionsParser in _saveUpNavigationOptionsParsers)
                {
                    if (saveUpNavigationOptionsParser.TryParse(gameType, id, options, out var saveUpData))
                    {
                        return saveUpData;
                    }
                }
            }
            
            // Used when the options are empty and when no parser accepts them.
            return new SaveUpData(id);
        }        
    }
}
