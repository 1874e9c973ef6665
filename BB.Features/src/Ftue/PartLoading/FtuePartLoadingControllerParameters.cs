/*
 * Tuning values for the part-loading bar. The defaults give 10 parts of 10 units each, so the
 * initial maximum is 100, and a fake step every 5000 ms.
 */
namespace BB.Features.Ftue.PartLoading
{
    public class FtuePartLoadingControllerParameters
    {
        public readonly int PartsCount;
        public readonly int SubPartsCount;
        public readonly int FakeProgressIntervalMs;

        public FtuePartLoadingControllerParameters(int partsCount = 10, int subPartsCount = 10, int fakeProgressIntervalMs = 5000)
        {
            PartsCount = partsCount;
            SubPartsCount = subPartsCount;
            FakeProgressIntervalMs = fakeProgressIntervalMs;
        }
    }
}
