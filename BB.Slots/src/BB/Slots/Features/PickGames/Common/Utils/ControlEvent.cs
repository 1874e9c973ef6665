/*
 * Event whose base parameter holds a control state name, with a separate Name string.
 */
namespace BB.Slots.Features.PickGames.Common.Utils
{
    using Monosyne.Events;

    public class ControlEvent : ParamEvent<string>
    {
        public readonly string Name;

        public ControlEvent(string name, string param) : base(param)        
        {
            Name = name;
        }
    }
}
