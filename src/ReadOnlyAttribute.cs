using System;

/// <summary>
/// Marks a serialized field that the inspector shows without letting it be edited.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ReadOnlyAttribute : Attribute
{
}
