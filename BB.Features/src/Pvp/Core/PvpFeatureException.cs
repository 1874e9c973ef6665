/*
 * Application exception for PvP that carries an optional numeric error code and a WithPopup flag,
 * which defaults to true; only the constructor taking errorCode sets ErrorCode, so the other two
 * leave it at 0.
 */
using Core;

namespace BB.Features.Pvp.Core
{
    public class PvpFeatureException : AppException
    {
        public readonly int ErrorCode;
        public readonly bool WithPopup;

        public PvpFeatureException(string message, bool withPopup = true) : base(message)
        {
            WithPopup = withPopup;
        }

        public PvpFeatureException(int errorCode, string message, bool withPopup = true) : base(message)
        {
            ErrorCode = errorCode;
            WithPopup = withPopup;
        }
        
        public PvpFeatureException(string message, System.Exception inner, bool withPopup = true) : base(message, inner)
        {
            WithPopup = withPopup;
        }
    }
}
