namespace BB.Features.Communication.Authentication.Dto
{
    /// <summary>
    /// Skin for the communal symbol module.
    /// </summary>
    public class CommunalSymbolDto
    {
        public string skinName;
    }
}
