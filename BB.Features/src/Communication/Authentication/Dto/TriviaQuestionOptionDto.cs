/*
 * Option id and text.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class TriviaQuestionOptionDto
    {
        public int option_id;
        public string option;
    }
}
