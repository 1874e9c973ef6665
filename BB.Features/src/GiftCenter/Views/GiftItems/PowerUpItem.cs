/*
 * Power-up gift item view bound to the power-ups item scene object, driving its animations through
 * state-machine events. Each event has a plain form and an Async form that returns the
 * SendEventAsync task. The public IGiftItem members use only the plain forms. Default,
 * ShowAnimation and FlyAnimation send "static", "show" and "fly" to the power-ups node, and
 * SetAmount toggles the counter.
 */
using Monosyne.Fsm;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;
using BB.Assets;
using System.Threading.Tasks;
using BB.MonosyneExt;

namespace BB.Features.GiftCenter.Views.GiftItems
{
    [SceneResource("external/features/gift_center/gift_center", "power_ups_item.object")]
    public class PowerUpItem : UiControl, IGiftItem
    {
        ControlNode _power_ups;
        ControlNode _counter;
        BitmapTextNode _count_txt;

        public PowerUpItem(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        { }

        protected override void InitializeComponents()
        {
            _power_ups = _rootNode.FindById<ControlNode>("power_ups");
            _counter = _power_ups.FindById<ControlNode>("counter");
            // The lookups are nested (counter under power_ups, text under counter), so the scene
            // object must keep that hierarchy of ids.
            _count_txt = _counter.FindById<BitmapTextNode>("count_txt");

            base.InitializeComponents();
        }

        void Power_ups_Static()
        {
            _power_ups.StateMachine.SendEvent("static");
        }

        Task Power_ups_Static_Async()
        {
            return SendEventAsync(_power_ups, "static");
        }

        void Power_ups_Show()
        {
            _power_ups.StateMachine.SendEvent("show");
        }

        Task Power_ups_Show_Async()
        {
            return SendEventAsync(_power_ups, "show");
        }

        void Power_ups_Fly()
        {
            _power_ups.StateMachine.SendEvent("fly");
        }

        Task Power_ups_Fly_Async()
        {
            return SendEventAsync(_power_ups, "fly");
        }
        
        void Counter_Off()
        {
            _counter.StateMachine.SendEvent("off");
        }

        Task Counter_Off_Async()
        {
            return SendEventAsync(_counter, "off");
        }

        void Counter_On()
        {
            _counter.StateMachine.SendEvent("on");
        }

        Task Counter_On_Async()
        {
            return SendEventAsync(_counter, "on");
        }

        public void Default()
        {
            Power_ups_Static();
        }

        public void ShowAnimation()
        {
            Power_ups_Show();
        }

        public void FlyAnimation()
        {
            Power_ups_Fly();
        }

        public void SetAmount(int count)
        {
            // The counter appears only for amounts above one, with the number as its text. An
            // amount of 1, 0 or less hides it and leaves the earlier text untouched. Example: 2
            // turns the counter on and shows "2".
            if (count > 1)
            {
                Counter_On();
                _count_txt.SetText(count.ToString());
            }
            else
                Counter_Off();
        }
    }
}
