using lornerex.NorvaBex.API.BF;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Core;
using lornerex.NorvaBex.Core.Networking;
using System.Threading.Channels;

using lornerex.MishmashDB;
namespace lornerex.NorvaBex.API;

public partial class API_DATABASE
{
async public Task pm순번_인증정보_갱신(mmConnection cn, string 순번, MessageContext 인증정보)
    => await store.SaveAsync(cn, CompanyPrefix + db순번 + 순번 + db인증정보, 인증정보, mmSaveOptions.MetadataOnly);

async public Task pm순번_검사정보_갱신(mmConnection cn, string 순번, VehicleEvaluation 평가)
    => await store.SaveAsync(cn, CompanyPrefix + db순번 + 순번, 평가, mmSaveOptions.FullSync);

/// <summary>
/// Writes the same key as the full-sync save above but with MetadataOnly, so it stores measurement
/// data without the full sync that the inspection-info save performs.
/// </summary>
async public Task pm순번_검사측정데이터_갱신(mmConnection cn, string 순번, VehicleEvaluation 평가)
    => await store.SaveAsync(cn, CompanyPrefix + db순번 + 순번, 평가, mmSaveOptions.MetadataOnly);

async public Task pm순번_검사요약_갱신(mmConnection cn, string 순번, VehicleEvaluationOverview 요약)
    => await store.SaveAsync(cn, CompanyPrefix + db순번 + 순번 + db평가요약, 요약, mmSaveOptions.MetadataOnly);

/// <summary>
/// The certification record is looked up by id under the sequence's certification key and may be
/// null.
/// </summary>
async public Task<MessageContext?> pm순번_인증정보확인(mmConnection cn, string 순번, string 아이디)
    => await store.LoadAsync<MessageContext>(cn, CompanyPrefix + db순번 + 순번 + db인증정보, 아이디, mmLoadOptions.MetadataOnly);

async public Task pm지역설정(mmConnection cn, Vehicle 차량, mmSaveOptions? 옵션 = null)
{
// A null option is passed through as null instead of a default value, leaving the choice of save
// mode to SaveAsync.
if (옵션 is null)
  await store.SaveAsync(cn, CompanyPrefix + db지역, 차량, null);
else
  await store.SaveAsync(cn, CompanyPrefix + db지역, 차량, 옵션);
}

async public Task<List<Vehicle>> pm사령실메타데이터(mmConnection cn)
{
var 질의 = new mmQuery().From(CompanyPrefix + db사령실);
return await store.LoadAsync<Vehicle>(cn, 질의, mmLoadOptions.MetadataOnly);
}

/// <summary>
/// Both locks key on the sequence with a 30-second timeout; the global lock uses the db락 store,
/// while the block-wide lock below uses the separate db락블럭 store.
/// </summary>
async public Task<mmLock> lm전역잠금(string 순번)
    => await store.LockAcquireAsync(CompanyPrefix + db락, 순번, TimeSpan.FromSeconds(30));

async public Task<mmLock> lm광역잠금(string 순번)
    => await store.LockAcquireAsync(CompanyPrefix + db락블럭, 순번, TimeSpan.FromSeconds(30));

}
