/*
 * Writes and reads save objects as files with BinaryFormatter. Reading accepts the current Archive
 * type and the older GameArchive type, converting the latter.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class BinarySaver
{
    public BinarySaver()
    {
    }
   
    public void SerializeObject(object toSerialize, string archiveFile)
    {
        // FileMode.Create creates the file or truncates an existing one, so the previous save at
        // this path is replaced.
        FileStream objectStream = new FileStream(archiveFile, FileMode.Create);
        BinaryFormatter binFormatter = new BinaryFormatter();
        binFormatter.Serialize(objectStream, toSerialize);
        objectStream.Close();
    }

    public Archive DeserializeObject(string archiveFile)
    {
        FileStream objectStream = new FileStream(archiveFile, FileMode.Open);
        BinaryFormatter binFormatter = new BinaryFormatter();
        Archive result = null;
        object obj = binFormatter.Deserialize(objectStream);
        // Exact type checks: a GameArchive is copied into a new Archive with an empty shield
        // section, and any other type logs a warning and yields null.
        if (obj.GetType() == typeof(Archive))
        {
            result = obj as Archive;
        }
        else if (obj.GetType() == typeof(GameArchive))
        {
            GameArchive gameArchive = obj as GameArchive;
            result = new Archive();
            result.ConvertOldArchive(gameArchive);
        }
        else
        {
            objectStream.Close();
            UnityEngine.Debug.LogWarning("error archive.");
            return null;
        }
        objectStream.Close();
        return result;
    }

    public bool hasFile(string fileName)
    {
        return File.Exists(fileName);
    }
}
