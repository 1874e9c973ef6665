/*
 * Supplies fixed naming rules for symbol scene nodes and animations. Static instances reuse the
 * model name, animated instances get an anim_ prefix, and the remaining methods return constant
 * animation names.
 */
namespace BB.Slots.Common.Reels
{
    public class DefaultSymbolNameConvention : ISymbolNameConvention
    {
        public virtual string GetStaticInstanceName(string modelInstanceName)
        {
            return modelInstanceName;
        }
        
        /// <summary>
        /// Only the two instance-name methods are virtual, so a subclass can rename scene instances
        /// but not the animation names.
        /// </summary>
        public virtual string GetAnimatedInstanceName(string modelInstanceName)
        {
            return $"anim_{modelInstanceName}";
        }

        public string GetAnimationName(bool animate)
        {
            return animate ? "anim" : "static";
        }

        public string GetAnticipationAnimationName(string animationName)
        {
            return $"anticipation_{animationName}";
        }

        /// <summary>
        /// This parameterless overload returns the plain name hit, while the overload above adds
        /// the anticipation_ prefix to the name it is given.
        /// </summary>
        public string GetAnticipationAnimationName()
        {
            return "hit";
        }

        public string GetDefaultAnimationName()
        {
            return "default";
        }

        public string GetAppearAnimationName()
        {
            return "appear";
        }

        public string GetDisappearAnimationName()
        {
            return "disappear";
        }
    }
}
