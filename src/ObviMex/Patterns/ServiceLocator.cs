using System;
using System.Collections.Generic;


namespace ObviMex.Patterns
{
  /// <summary>
  /// Keeps one service instance per type.
  /// </summary>
  public class ServiceLocator
  {
    // Fields

    private readonly IDictionary<Type, object> m_Services = new Dictionary<Type, object>();

    // Public methods

    public void Clear()
    {
      this.m_Services.Clear();
    }

    public T Get<T>()
    {
      Type type = typeof(T);

      // For a reference type T, an unregistered type gives null.
      return (T)this.Get(type);
    }

    public object Get(Type type)
    {
      object output = null;

      if (this.m_Services.ContainsKey(type))
      {
        output = this.m_Services[type];
      }

      return output;
    }

    public void Set<T>(object service)
    {
      // The key is T, not the service's runtime type, so a service can be stored under an
      // interface or base type.
      this.Set(typeof(T), service);
    }

    /// <summary>
    /// Registers the service for the type, or removes the registration when the service is null.
    /// A service that is not assignable to the type is ignored.
    /// </summary>
    public void Set(Type type, object service)
    {
      if (service == null)
      {
        if (this.m_Services.ContainsKey(type))
        {
          this.m_Services.Remove(type);
        }
      }
      else
      {
        Type serviceType = service.GetType();

        // Each type is its own registration. One object stored under two types needs two calls.
        if (type.IsAssignableFrom(serviceType))
        {
          // Replaces any service already stored for the type.
          this.m_Services[type] = service;
        }
      }
    }
  }
}
