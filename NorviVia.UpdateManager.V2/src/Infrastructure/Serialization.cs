/*
 * Reads a DataContract object of type T from an XML string; derived types inside it must be
 * declared with KnownType, as UpdateInfo and UpdateTaskBase do.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace NorviVia.UpdateManager.V2.Infrastructure
{
  public static class Serialization
  {
    public static T Deserialize<T>(string xml)
    {
      using (var reader = XmlReader.Create(new StringReader(xml)))
      {
        return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
      }
    }
  }
}
