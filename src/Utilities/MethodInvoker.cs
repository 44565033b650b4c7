using System.Reflection;

namespace Utilities
{
    /// <summary>
    /// Calls a method of any access level by part of its name; the first method of T whose name
    /// contains the text and whose parameter count matches is invoked on the target.
    /// </summary>
    public static class MethodInvoker
    {
        public static void CallMethodWithNameContaining<T>(T target, string methodName, object[] parameters)
        {
            int count = parameters != null ? parameters.Length : 0;
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

            foreach (MethodInfo method in target.GetType().GetMethods(flags))
            {
                if (method.Name.Contains(methodName) && method.GetParameters().Length == count)
                {
                    method.Invoke(target, parameters);
                    return;
                }
            }
        }
    }
}
