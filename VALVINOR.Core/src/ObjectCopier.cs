using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Deep copy by serializing into memory with BinaryFormatter and reading it back.
/// </summary>
public static class ObjectCopier
{
    /// <summary>
    /// Perform a deep copy of the object.
    /// </summary>
    /// <typeparam name="T">The type of object being copied.</typeparam>
    /// <param name="source">The object instance to copy.</param>
    /// <returns>The copied object.</returns>
    public static T Clone<T>(T source)
    {
        // Checked before the null test, so a null of a non-serializable type still throws.
        if (!typeof (T).IsSerializable)
        {
            throw new ArgumentException("The type must be serializable.", "source");
        }

        if (ReferenceEquals(source, null))
        {
            return default(T);
        }

        // Every object in the graph must be serializable as well, or Serialize throws.
        IFormatter formatter = new BinaryFormatter();
        Stream stream = new MemoryStream();
        using (stream)
        {
            formatter.Serialize(stream, source);
            stream.Seek(0, SeekOrigin.Begin);
            return (T) formatter.Deserialize(stream);
        }
    }
}
