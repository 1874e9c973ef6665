/*
 * Wraps one asset entry for a preloader.
 */
using BB.Features.Assets.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PreloaderDto
    {
        public AssetDto asset;
    }
}
