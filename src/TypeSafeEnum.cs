using System;
using System.Diagnostics;
using System.Reflection;

/// <summary>
/// Base of the string enums. Each value is a static field of its class, and its string is the
/// name of that field, so ids compare as strings.
/// </summary>
public class TypeSafeEnum
{
    private const BindingFlags FIELD_FLAGS = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;

    private string m_Value;

    public string Value
    {
        get
        {
            // Instances are built nameless; the name is found once, from the field holding them.
            if (m_Value == null)
            {
                foreach (FieldInfo fieldInfo in GetType().GetFields(FIELD_FLAGS))
                {
                    if (ReferenceEquals(fieldInfo.GetValue(null), this))
                    {
                        m_Value = fieldInfo.Name;
                        break;
                    }
                }
            }

            return m_Value;
        }
    }

    public static implicit operator string(TypeSafeEnum typeSafeEnum)
    {
        return ReferenceEquals(typeSafeEnum, null) ? null : typeSafeEnum.Value;
    }

    public static T CastedImplicitOperator<T>(string value) where T : TypeSafeEnum
    {
        return Find(typeof(T), value) as T;
    }

    /// <summary>
    /// The value of the calling enum class named value, or null. The enum class is the first
    /// TypeSafeEnum class on the call stack, that is the one whose conversion operator calls this.
    /// </summary>
    public static TypeSafeEnum ImplicitOperator(string value)
    {
        StackTrace stackTrace = new StackTrace(false);

        for (int i = 0; i < stackTrace.FrameCount; i++)
        {
            MethodBase method = stackTrace.GetFrame(i).GetMethod();
            Type type = (method != null) ? method.DeclaringType : null;

            if (type != null && type.IsSubclassOf(typeof(TypeSafeEnum)))
            {
                return Find(type, value);
            }
        }

        return null;
    }

    public static string GetName(TypeSafeEnum typeSafeEnum)
    {
        return typeSafeEnum;
    }

    public override string ToString()
    {
        return Value;
    }

    private static TypeSafeEnum Find(Type type, string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return null;
        }

        FieldInfo fieldInfo = type.GetField(value, FIELD_FLAGS);
        return (fieldInfo != null) ? fieldInfo.GetValue(null) as TypeSafeEnum : null;
    }
}
