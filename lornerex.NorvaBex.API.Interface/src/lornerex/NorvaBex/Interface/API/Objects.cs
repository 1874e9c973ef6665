/*
 * Empty public class with only a parameterless constructor; it holds no state.
 */
using lornerex.NorvaBex.API.Interface;
namespace lornerex.NorvaBex.Interface.API {
  public class Objects {

    #region constructors and destructors

    /// <summary>
    /// Konstruktor.
    /// </summary>
    public Objects() {
    }

    #endregion
  }
}
