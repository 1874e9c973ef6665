/*
 * Supplies a daily quest tile binding through its single CreateBinding method.
 */
namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components.TileTable
{
    internal interface IDailyQuestsTileBindingFactory
    {
        IDailyQuestsTileBinding CreateBinding();
    }
}
