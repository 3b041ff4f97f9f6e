/*
 * Deep-copies an object by serializing it with BinaryFormatter and reading it back. The runtime
 * type must be serializable or Serialize throws, a null item returns default(T), and a result that
 * is not a T fails the cast.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.IO;
using System.Runtime;
using System.Security.Permissions;
using UnityEngine;

public static class CommonExtension
{
    public static T Clone<T>(this object item)
    {
        if (item != null)
        {
            var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            var memoryStream = new System.IO.MemoryStream();
            formatter.Serialize(memoryStream, item);
            memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
            var newItem = (T)formatter.Deserialize(memoryStream);
            memoryStream.Close();
            return newItem;
        }
        return default(T);
    }
}
