using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace EvdaVan.CommonExtensionMethods
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Deep copy of a [Serializable] object made by serializing it and reading it back; null stays null.
        /// </summary>
        public static T DeepCloneForSerializableObjects<T>(this T obj)
        {
            if (obj == null)
            {
                return default(T);
            }

            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                ms.Position = 0;
                return (T)formatter.Deserialize(ms);
            }
        }
    }
}
