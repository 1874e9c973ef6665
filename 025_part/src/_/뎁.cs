namespace 돖
{
    /// <summary>The rest periods of an evaluation.</summary>
    internal class 뎁 : global::돎.덮
    {
    }

    /// <summary>The breaks an evaluation's break check counted.</summary>
    internal class 뎐 : global::돎.덮
    {
    }
}
