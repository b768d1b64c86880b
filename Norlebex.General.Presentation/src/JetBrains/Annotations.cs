using System;

// Source copies of the JetBrains code annotations this library uses (as General.Core and CalbeTec's user interface keep their own).
namespace JetBrains.Annotations
{
    /// <summary>
    /// The value is never null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Delegate)]
    internal sealed class NotNullAttribute : Attribute
    {
    }

    /// <summary>
    /// The enumerable passed is not enumerated.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
    internal sealed class NoEnumerationAttribute : Attribute
    {
    }
}
