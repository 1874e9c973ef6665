/*
 * Builds one answer button per trivia question option and returns them in option order. Every
 * button is loaded from the same resource path, one after another, and is filled with the option's
 * id, a letter and the answer text. If a load yields no button or the token is cancelled, the
 * buttons made so far are disposed and an empty result comes back, so the caller owns the buttons
 * only on success. An empty option list gives a successful empty list.
 */
using BB.Bingo.RoomModules.Trivia.MiniGame.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Trivia.Common;
using BB.Bingo.RoomModules.Trivia.Common.Models;

namespace BB.Bingo.RoomModules.Trivia.MiniGame {
    internal class TriviaAnswerButtonsViewsFactory : ITriviaAnswersButtonsViewsFactory {
        private const int AsciiLettersStartSumbolCodeDec = 65;
        
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ITriviaPathsResolver _triviaPathsResolver;

        public TriviaAnswerButtonsViewsFactory(
            ICreateResourceCommand createResourceCommand,
            ITriviaPathsResolver triviaPathsResolver
        ) {
            _createResourceCommand = createResourceCommand;
            _triviaPathsResolver = triviaPathsResolver;
        }
        
        public async Task<OperationResult<IReadOnlyList<ITriviaMiniGameAnswerButton>>> CreateAsync(IReadOnlyList<TriviaQuestionModel.Option> questionOptions, CancellationToken token) {
            var path = _triviaPathsResolver.ResolveMiniGameAnswerButtonPath();
            var buttons = new List<ITriviaMiniGameAnswerButton>(questionOptions.Count);
            // i indexes the option and s holds the letter code, and the two advance together: with
            // the start code 65, the third option (i = 2) is labeled (char)67, 'C'.
            for (int i = 0, s = AsciiLettersStartSumbolCodeDec; i < questionOptions.Count; i++, s++) {
                var result = await _createResourceCommand.ExecuteAsync<ITriviaMiniGameAnswerButton>(path, DownloadSettings.Default, token);
                // Cancellation is checked after each await, so the loop stops and the disposal
                // below runs.
                if (token.IsCancellationRequested) {
                    break;
                }

                if (result.Result == null) {
                    buttons.ForEach(i => i.Dispose());
                    return new OperationResult<IReadOnlyList<ITriviaMiniGameAnswerButton>>();
                }

                var buttonStub = result.Result;
                var option = questionOptions[i];
                buttons.Add(buttonStub);
                buttonStub.Fill(option.Id, (char) s, option.Answer);
            }
            
            if (token.IsCancellationRequested) {
                buttons.ForEach(i => i.Dispose());
                return new OperationResult<IReadOnlyList<ITriviaMiniGameAnswerButton>>();
            }
            
            return new OperationResult<IReadOnlyList<ITriviaMiniGameAnswerButton>>(buttons);
        }
    }
}
