/*
 * Wires a rules page controller to its rules page view.
 */
namespace BB.Features.Chef.Popup.Rules
{
    internal interface IChefRulesPageControllersInitializer
    {
        void Initialize(ChefRulesPageController controller, IChefRulesPage rulesPage);
    }
}
