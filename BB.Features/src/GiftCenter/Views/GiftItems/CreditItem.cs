/*
 * Credits gift item view bound to the credits item scene object, driving its animations through
 * state-machine events. Each event has a plain form and an Async form that returns the
 * SendEventAsync task. The public IGiftItem members use only the plain forms. Default,
 * ShowAnimation and FlyAnimation send "static", "show" and "fly" to the credits node, and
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
    [SceneResource("external/features/gift_center/gift_center", "credits_item.object")]
    public class CreditItem : UiControl, IGiftItem
    {
        ControlNode _credits;
        ControlNode _counter;
        BitmapTextNode _count_txt;

        public CreditItem(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager) { }

        protected override void InitializeComponents()
        {
            _credits = _rootNode.FindById<ControlNode>("credits");
            _counter = _credits.FindById<ControlNode>("counter");
            // The lookups are nested (counter under credits, text under counter), so the scene
            // object must keep that hierarchy.
            _count_txt = _counter.FindById<BitmapTextNode>("count_txt");

            base.InitializeComponents();
        }

        void Credits_Static()
        {
            _credits.StateMachine.SendEvent("static");
        }

        Task Credits_Static_Async()
        {
            return SendEventAsync(_credits, "static");
        }

        void Credits_Show()
        {
            _credits.StateMachine.SendEvent("show");
        }

        Task Credits_Show_Async()
        {
            return SendEventAsync(_credits, "show");
        }

        void Credits_Fly()
        {
            _credits.StateMachine.SendEvent("fly");
        }

        Task Credits_Fly_Async()
        {
            return SendEventAsync(_credits, "fly");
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
            Credits_Static();
        }

        public void ShowAnimation()
        {
            Credits_Show();
        }

        public void FlyAnimation()
        {
            Credits_Fly();
        }

        public void SetAmount(int count)
        {
            // The counter shows only for amounts above one, with the number as its text. An amount
            // of 1, 0 or less hides it and leaves the earlier text untouched. Example: 3 turns the
            // counter on and shows "3".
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
