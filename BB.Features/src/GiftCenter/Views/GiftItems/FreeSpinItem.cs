/*
 * Free-spins gift item view bound to the spins item scene object, driving its animations through
 * state-machine events. Each event has a plain form and an Async form that returns the
 * SendEventAsync task. The public IGiftItem members use only the plain forms. Default,
 * ShowAnimation and FlyAnimation send "static", "show" and "fly" to the spins node, and SetAmount
 * toggles the counter.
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
    [SceneResource("external/features/gift_center/gift_center", "spins_item.object")]
    public class FreeSpinItem : UiControl, IGiftItem
    {
        ControlNode _spins;
        ControlNode _counter;
        BitmapTextNode _count_txt;

        public FreeSpinItem(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        { }

        protected override void InitializeComponents()
        {
            _spins = _rootNode.FindById<ControlNode>("spins");
            _counter = _spins.FindById<ControlNode>("counter");
            // The lookups are nested (counter under spins, text under counter), so the scene
            // object must keep that hierarchy.
            _count_txt = _counter.FindById<BitmapTextNode>("count_txt");

            base.InitializeComponents();
        }

        void Spins_Static()
        {
            _spins.StateMachine.SendEvent("static");
        }

        Task Spins_Static_Async()
        {
            return SendEventAsync(_spins, "static");
        }

        void Spins_Show()
        {
            _spins.StateMachine.SendEvent("show");
        }

        Task Spins_Show_Async()
        {
            return SendEventAsync(_spins, "show");
        }

        void Spins_Fly()
        {
            _spins.StateMachine.SendEvent("fly");
        }

        Task Spins_Fly_Async()
        {
            return SendEventAsync(_spins, "fly");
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
            Spins_Static();
        }

        public void ShowAnimation()
        {
            Spins_Show();
        }

        public void FlyAnimation()
        {
            Spins_Fly();
        }

        public void SetAmount(int count)
        {
            // The counter appears only for amounts above one, with the number as its text. An
            // amount of 1, 0 or less hides it and leaves the earlier text untouched. Example: 5
            // turns the counter on and shows "5".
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
