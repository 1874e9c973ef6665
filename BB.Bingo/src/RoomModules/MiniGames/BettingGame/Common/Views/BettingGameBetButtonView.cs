using System;
using BB.Assets;
using BB.Bingo.RoomModules.MiniGames.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.MiniGames.BettingGame.Common.Views
{
    /// <summary>
    /// A bet button: the bet's cost and currency, a checked look for the chosen bet.
    /// </summary>
    internal class BettingGameBetButtonView : UiControl, IBettingGameBetButtonView
    {
        private readonly ButtonNode _button;
        private readonly AbstractTextRendererNode _costText;
        private readonly ControlNode _currencySymbol;
        private bool _isChecked;

        public BettingGameBetButtonView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _button = rootNode.FindById<ButtonNode>("btn_bet");
            _costText = rootNode.FindById<AbstractTextRendererNode>("tf_cost");
            _currencySymbol = rootNode.FindById<ControlNode>("currency_symbol");

            _button.Clicked += () => Clicked();
        }

        public event Action Clicked = () => { };

        public MiniGameBetModel Model { get; private set; }

        public void Configure(MiniGameBetModel model)
        {
            Model = model;
            _costText.ChangeText(model.Cost.ToCommaSeparatedString());
            // The state carries the currency's number, as the slots game's bet symbol does.
            _currencySymbol.ToState($"symbol_{(int)model.Currency}");
        }

        public void ToggleChecked(bool isChecked)
        {
            _isChecked = isChecked;
            _button.ToState(isChecked ? "checked" : "up");
        }

        /// <summary>
        /// A disabled button keeps its checked mark.
        /// </summary>
        public void ToggleEnabled(bool isEnabled)
        {
            _button.Disabled = !isEnabled;
            _button.ToState(isEnabled ? (_isChecked ? "checked" : "up") : (_isChecked ? "checked_dis" : "dis"));
        }
    }
}
