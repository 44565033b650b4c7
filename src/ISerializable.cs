/*
 * Converts an object to and from a Hashtable; Deserialize is also given the version the data was
 * saved with.
 */
using System.Collections;

public interface ISerializable
{
  Hashtable Serialize();
  void Deserialize(Hashtable serializedObject, int serializedVersion);
}
