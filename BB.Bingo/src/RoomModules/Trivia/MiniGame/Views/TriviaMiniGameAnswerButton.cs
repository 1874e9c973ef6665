/*
 * Shows one answer choice of the trivia mini game: a letter, the answer text and a button whose
 * looks are set by sending events to its state machine. Fill prepares the button for a question. A
 * click moves it into a static clicked look, and ToCorrect or ToWrong show the result. The click
 * handler is attached at construction and removed on dispose.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Bingo.RoomModules.Trivia.MiniGame.Views
{
    [SceneResource("external/features/bingo_modules/new_trivia_external/minigame", "minigame_btn_contMC")]
    internal class TriviaMiniGameAnswerButton : UiControl, ITriviaMiniGameAnswerButton
    {
        private BoundsLayoutElementNode _btn_layout_cont;
        private ButtonNode _btn;
        private MultilineTtfTextNode _answer_txt;
        private TtfTextNode _answer_letter_txt;

        /// <summary>
        /// ButtonNode reads _btn, so this subscription needs the node lookups to have already run
        /// during base construction.
        /// </summary>
        public TriviaMiniGameAnswerButton(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            ButtonNode.Clicked += OnClicked;
        }

        /// <summary>
        /// Answer id given in Fill, so the id can be read back from the button when it is chosen.
        /// </summary>
        public int Id { get; private set; }
        public ButtonNode ButtonNode => _btn;

        /// <summary>
        /// Sends up first, so a button reused from an earlier question loses its clicked, correct
        /// or incorrect look before new text is shown. FitText sizes the answer to the multiline
        /// node.
        /// </summary>
        public void Fill(int id, char letter, string text)
        {
            Btn_Up();
            _answer_txt.FitText(text);
            _answer_letter_txt.SetText(letter.ToString());
            this.Id = id;
        }

        public void ToCorrect()
        {
            Btn_Correct();
        }

        public void ToWrong()
        {
            Btn_Incorrect();
        }

        /// <summary>
        /// Unsubscribes before base disposal so no click reaches a disposed view.
        /// </summary>
        protected override void OnDispose()
        {
            ButtonNode.Clicked -= OnClicked;
            base.OnDispose();
        }

        /// <summary>
        /// Only changes the look; the shown code does no answer handling here.
        /// </summary>
        private void OnClicked()
        {
            Btn_ClickedStatic();
        }

        private void Btn_Up()
        {
            _btn.StateMachine.SendEvent("up");
        }

        private Task Btn_Up_Async()
        {
            return SendEventAsync(_btn, "up");
        }

        private void Btn_ClickedStatic()
        {
            _btn.StateMachine.SendEvent("clicked_static");
        }

        private Task Btn_ClickedStatic_Async()
        {
            return SendEventAsync(_btn, "clicked_static");
        }

        private void Btn_Correct()
        {
            _btn.StateMachine.SendEvent("correct");
        }

        private Task Btn_Correct_Async()
        {
            return SendEventAsync(_btn, "correct");
        }

        private void Btn_Incorrect()
        {
            _btn.StateMachine.SendEvent("incorrect");
        }

        private Task Btn_Incorrect_Async()
        {
            return SendEventAsync(_btn, "incorrect");
        }

        /// <summary>
        /// The text nodes are searched for inside the button, and the button inside the layout
        /// container, so the lookups must keep this order.
        /// </summary>
        protected override void InitializeComponents()
        {
            _btn_layout_cont = _rootNode.FindById<BoundsLayoutElementNode>("btn_layout_cont");
            _btn = _btn_layout_cont.FindById<ButtonNode>("btn");
            _answer_txt = _btn.FindById<MultilineTtfTextNode>("answer_txt");
            _answer_letter_txt = _btn.FindById<TtfTextNode>("answer_letter_txt");
            base.InitializeComponents();
        }
    }
}
