/*
 * Powerups layout. It reports its number of icon placeholders, adds and removes icons, looks icons
 * up by index, blocks events, shows a blocking overlay and shows itself asynchronously.
 */
namespace BB.Features.Pvp.Duel.Modules.Powerups.Layout
{
    using System.Threading.Tasks;

    using BB.Features.Pvp.Duel.Layout;

    using Monosyne.Scene.V3;

    internal interface IPvpPowerupsComponent : IPvpDuelComponent
    {
        int PowerupsPlaceholdersCount { get; }

        AbstractNode Content { get; }

        void AddPowerupIcon(IPvpPowerupIconView iconView);

        void RemovePowerupIcon(IPvpPowerupIconView iconView);

        void BlockEvents();

        void UnblockEvents();

        void ShowBlockingOverlay();

        void HideBlockingOverlay();

        IPvpPowerupIconView GetPowerupIcon(int index);

        Task ShowAsync();
    }
}
