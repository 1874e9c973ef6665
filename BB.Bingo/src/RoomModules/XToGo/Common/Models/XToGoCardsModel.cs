namespace BB.Bingo.RoomModules.XToGo.Common.Models
{
    /// <summary>
    /// One XToGo update: the counters of the cards it names.
    /// </summary>
    internal class XToGoCardsModel
    {
        public XToGoCardsModel(XToGoCardModel[] xtgModels)
        {
            XtgModels = xtgModels;
        }

        public XToGoCardModel[] XtgModels { get; }
    }
}
