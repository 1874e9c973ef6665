/*
 * Holds boost models parsed from server DTOs until BoostsManager drains them. Collect turns each
 * incoming BoostDto into a BoostModel and appends it without deduplication, and List hands out an
 * array copy.
 */
using System.Collections.Generic;
using BB.Features.Boosts.Models;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Features.Boosts {
  public class BoostsRepository : IBoostsRepository, IRequestCollector<BoostDto> {
    private readonly List<BoostModel> _list;

    public BoostsRepository() => _list = new List<BoostModel>();

    public void Collect(IDataEnumerator<BoostDto> enumerator) {
      foreach (var dto in enumerator.Enumerate()) {
        Add(new BoostModel(dto));
      }
    }

    public void Add(BoostModel boost) => _list.Add(boost);

    public IEnumerable<BoostModel> List() => _list.ToArray();

    public bool Remove(BoostModel boost) => _list.Remove(boost);

    public void Clear() => _list.Clear();
  }
}
