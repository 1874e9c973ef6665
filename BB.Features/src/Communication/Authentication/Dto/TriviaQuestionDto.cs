/*
 * A question: image flag, text, options, id and asset.
 */
using BB.Features.Assets.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class TriviaQuestionDto
    {
        public bool image;
        public string question;
        public TriviaQuestionOptionDto[] options;
        public int question_id;
        public AssetDto asset;
    }
}
