/*
 * Table model for the glass table: a single row with one column per picked-ingredient view model,
 * kept in the order they were added.
 */
using System.Collections.Generic;
using BB.Features.Chef.Popup.GoldenPantry.Common;
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.GoldenPantry.PickedIngredients.GlassTable;

internal class ChefGlassTableModel : AbstractTableModel
{
  private readonly List<PickedIngredientViewModel> _models;
  private PickedIngredientViewModel _tempModelToInsert;

  public ChefGlassTableModel()
  {
    _models = new List<PickedIngredientViewModel>();
  }

  public override int RowsCount => 1;

  public override int ColumnsCount => _models.Count;

  public override object Data( Index index )
  {
    return index.Column >= 0
      && index.Column < _models.Count
      ? _models[ index.Column ]
      : null;
  }

  public void Add( PickedIngredientViewModel model )
  {
    // A column insert carries no payload, so the model is parked here for DoInsertColumns and
    // cleared afterwards. The new column always goes at the end.
    _tempModelToInsert = model;
    InsertColumn( ColumnsCount );
    _tempModelToInsert = null;
  }

  public void RemoveAt( int column )
  {
    RemoveColumn( column );
  }

  protected override bool DoInsertColumns( int startColumn, int count )
  {
    // An insert not made through Add finds no parked model and is refused. Otherwise exactly one
    // model is appended, whatever startColumn and count say.
    if ( _tempModelToInsert == null )
    {
      return false;
    }

    _models.Add( _tempModelToInsert );

    return true;
  }

  protected override bool DoRemoveColumns( int startColumn, int count )
  {
    // Removes count items from startColumn on.
    _models.RemoveRange( startColumn, count );

    return true;
  }
}
