/*
 * Collects, on first use, every static method marked with a DeepLinkAttribute on any type in the
 * IDeepLinkHandler assembly that implements it. Open compares the url with each attribute's Link
 * as a prefix and splits what follows into arguments. It converts those arguments to the method's
 * parameter types and invokes the first handler whose count and types fit. The handler list is
 * built once and then shared by every later call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace TelraTia.Utilities.DeepLinks
{
    /// <summary>
    /// Runs the [DeepLink] method named by a link such as "landano://OpenStoreToPack/BUMBLEBEE/true":
    /// the first one whose link matches and that takes as many arguments as the link gives.
    /// A link that no method takes is ignored.
    /// </summary>
    public static class DeepLinkRegistry
    {
        /// <summary>
        /// DeclaredOnly leaves out statics inherited from a base type, so each handler type
        /// contributes only its own methods.
        /// </summary>
        private const BindingFlags STATIC_METHODS = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly char[] SEPARATORS = new char[] {'/'};

        private static List<KeyValuePair<DeepLinkAttribute, MethodInfo>> s_Handlers;

        public static bool Open(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return false;
            }

            foreach (var handler in Handlers)
            {
                string link = handler.Key.Link;
                if (!url.StartsWith(link, StringComparison.OrdinalIgnoreCase) || (url.Length > link.Length && url[link.Length] != '/'))
                {
                    continue;
                }

                string path = url.Substring(link.Length).Trim('/');
                // With PassesPath the whole path is one argument, even an empty one; otherwise
                // empty segments are dropped, so "a//b" gives two arguments and an empty path
                // gives none.
                string[] args = handler.Key.PassesPath ? new string[] {path} : path.Split(SEPARATORS, StringSplitOptions.RemoveEmptyEntries);
                object[] values = Convert(args, handler.Value.GetParameters());
                // Null means the count or a type did not fit, so the search moves on to the next
                // handler with the same link.
                if (values != null)
                {
                    handler.Value.Invoke(null, values);
                    return true;
                }
            }

            Debug.LogWarning("[DeepLink] no handler takes " + url);
            return false;
        }

        /// <summary>
        /// Only string and bool parameters are supported. Each argument is percent-unescaped first,
        /// and a bool must parse as "true" or "false" (any case).
        /// </summary>
        private static object[] Convert(string[] args, ParameterInfo[] parameters)
        {
            if (args.Length != parameters.Length)
            {
                return null;
            }

            object[] values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                string arg = Uri.UnescapeDataString(args[i]);
                Type type = parameters[i].ParameterType;
                if (type == typeof(string))
                {
                    values[i] = arg;
                }
                else if (type == typeof(bool))
                {
                    bool boolArg;
                    if (!bool.TryParse(arg, out boolArg))
                    {
                        return null;
                    }
                    values[i] = boolArg;
                }
                else
                {
                    return null;
                }
            }
            return values;
        }

        private static List<KeyValuePair<DeepLinkAttribute, MethodInfo>> Handlers
        {
            get
            {
                if (s_Handlers == null)
                {
                    s_Handlers = new List<KeyValuePair<DeepLinkAttribute, MethodInfo>>();
                    foreach (Type type in typeof(IDeepLinkHandler).Assembly.GetTypes())
                    {
                        if (!typeof(IDeepLinkHandler).IsAssignableFrom(type))
                        {
                            continue;
                        }
                        foreach (MethodInfo method in type.GetMethods(STATIC_METHODS))
                        {
                            // A method carrying several DeepLink attributes gets one entry for
                            // each of them.
                            foreach (DeepLinkAttribute attribute in method.GetCustomAttributes(typeof(DeepLinkAttribute), false))
                            {
                                s_Handlers.Add(new KeyValuePair<DeepLinkAttribute, MethodInfo>(attribute, method));
                            }
                        }
                    }
                }
                return s_Handlers;
            }
        }
    }
}
