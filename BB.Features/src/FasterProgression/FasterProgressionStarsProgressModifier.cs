/*
 * City model modifier that overwrites a city's stars progress with the faster-progression values
 * for that city. It changes nothing and returns false when the city has no StarsProgress or the
 * model has no entry for its id. Otherwise it copies the complete value and the milestones and
 * returns true.
 */
using System.Linq;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.FasterProgression.Model;

namespace BB.Features.FasterProgression
{
  internal class FasterProgressionStarsProgressModifier : ICityModelModifier
  {
    private readonly FasterProgressionModel _model;
    
    public FasterProgressionStarsProgressModifier(FasterProgressionModel model) => _model = model;

    public bool TryModify(CityModel model)
    {
      var progress = model.StarsProgress;
      if (progress == null) return false;
      
      var progressData = _model.StarsProgresses.FirstOrDefault(p => p.CityId == model.Id);
      if (progressData == null) return false;

      progress.CompleteProgress = progressData.CompleteProgress;
      // ToArray makes a new array, so the city model does not share the model's milestone
      // collection.
      progress.Milestones = progressData.Milestones.ToArray();
      return true;
    }
    
  }
}
