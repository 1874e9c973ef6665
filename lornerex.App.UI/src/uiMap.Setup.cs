namespace lornerex.App.UI
{
  /// <summary>
  /// Nastavovač komponenty Map.
  /// </summary>
  public class uiMapSetup : uiObjectSetupBase<uiMapSetup>
  {
    private uiMap map;

    public uiMapSetup(uiMap map) : base(map)
    {
      this.map = map;
    }

    public static implicit operator uiMap(uiMapSetup s)
    {
      return s.map;
    }

    /// <summary>
    /// Nastaví širku a délku souřadnic
    /// </summary>
    /// <param name="lat">Širka</param>
    /// <param name="lon">Délka</param>
    /// <returns>Nastavovač komponenty Map.</returns>
    public uiMapSetup Center(double lat, double lon)
    {
      // This navigates immediately, so the order of chained calls matters relative to ZoomLevel.
      map.Navigate(lat, lon);
      return this;
    }

    /// <summary>
    /// Nastaví úroveň přiblížení.
    /// </summary>
    /// <param name="zoomLevel">Úroveň přiblížení.</param>
    public uiMapSetup ZoomLevel(double zoomLevel)
    {
      map.ZoomLevel = zoomLevel;
      return this;
    }

    /// <summary>
    /// Zaregistruje obsluhu pro kreslení překryvu mapy.
    /// </summary>
    /// <param name="handler">Malování na platno.</param>
    public uiMapSetup PaintOverlay(uiMap.PaintOverlayHandler handler)
    {
      // Handlers are added with +=, so calling this twice registers the handler twice and it
      // paints twice.
      map.OnPaintOverlay += handler;
      return this;
    }

  }
}
