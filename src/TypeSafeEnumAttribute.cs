using System;

/// <summary>
/// Marks a string field that holds a value of the given TypeSafeEnum class.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class TypeSafeEnumAttribute : Attribute
{
    private Type m_EnumType;

    public TypeSafeEnumAttribute(Type enumType)
    {
        m_EnumType = enumType;
    }

    public Type EnumType
    {
        get { return m_EnumType; }
    }
}
