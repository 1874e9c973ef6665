using 돎;

namespace 돖;

/// <summary>
/// GTA 리스트
/// </summary>
internal class 뎕 : SpanSet
{
}
