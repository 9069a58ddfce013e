// Stand-in for the ObjectCloner package, which is not served here. It holds only the member that
// ConfigCreate calls and hands the work on to the served DeepCloner package.
using Force.DeepCloner;

namespace ObjectCloner;

public static class ObjectCloner
{
    /// <summary>
    /// A deep copy of original, made by its runtime type even when T is object; null stays null.
    /// </summary>
    public static T DeepClone<T>(T original) => original.DeepClone();
}
