/// <summary>
/// Wraps a version string and gives it comparison operators that all go through
/// ModuleUtility.CompareVersion, so ordering is numeric per segment rather than textual. Overloads
/// taking a plain string on either side wrap it in a temporary ModuleVersion and reuse the
/// ModuleVersion-to-ModuleVersion operators, and each != is the negation of the matching ==. Equals
/// and GetHashCode defer to object, so they compare references rather than version values.
/// </summary>
public class ModuleVersion
{
  // Private fields

  private string m_Version;

  // Public methods

  public ModuleVersion(string version)
  {
    this.m_Version = version;
  }

  // Object

  public override string ToString()
  {
    return this.m_Version;
  }

  public override bool Equals(object obj)
  {
    return base.Equals(obj);
  }

  public override int GetHashCode()
  {
    return base.GetHashCode();
  }

  // Operators

  public static bool operator ==(ModuleVersion moduleA, ModuleVersion moduleB)
  {
    // Equality is numeric, so "2.0" == "2.0.0" holds even though the strings differ.
    return ModuleUtility.CompareVersion(moduleA.ToString(), moduleB.ToString()) == 0;
  }

  public static bool operator !=(ModuleVersion moduleA, ModuleVersion moduleB)
  {
    return !(moduleA == moduleB);
  }

  public static bool operator >(ModuleVersion moduleA, ModuleVersion moduleB)
  {
    // Example: "1.10" > "1.9" is true, because 10 and 9 are compared as integers.
    return ModuleUtility.CompareVersion(moduleA.ToString(), moduleB.ToString()) > 0;
  }

  public static bool operator <(ModuleVersion moduleA, ModuleVersion moduleB)
  {
    return ModuleUtility.CompareVersion(moduleA.ToString(), moduleB.ToString()) < 0;
  }

  public static bool operator ==(ModuleVersion moduleA, string moduleB)
  {
    // The string is wrapped in a new ModuleVersion so every string overload shares the same
    // comparison path.
    return moduleA == new ModuleVersion(moduleB);
  }

  public static bool operator !=(ModuleVersion moduleA, string moduleB)
  {
    return !(moduleA == moduleB);
  }

  public static bool operator >(ModuleVersion moduleA, string moduleB)
  {
    return moduleA > new ModuleVersion(moduleB);
  }

  public static bool operator <(ModuleVersion moduleA, string moduleB)
  {
    return moduleA < new ModuleVersion(moduleB);
  }

  public static bool operator ==(string moduleA, ModuleVersion moduleB)
  {
    return new ModuleVersion(moduleA) == moduleB;
  }

  public static bool operator !=(string moduleA, ModuleVersion moduleB)
  {
    return !(moduleA == moduleB);
  }

  public static bool operator >(string moduleA, ModuleVersion moduleB)
  {
    return new ModuleVersion(moduleA) > moduleB;
  }

  public static bool operator <(string moduleA, ModuleVersion moduleB)
  {
    return new ModuleVersion(moduleA) < moduleB;
  }
}
