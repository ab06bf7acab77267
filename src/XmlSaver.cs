/*
 * Helpers over XmlSerializer and File: they turn objects of a given type into XML strings and
 * back, and write and read those strings as UTF-8 files.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// 以 XML 存取对象 (XmlSerializer, UTF-8 文件).
/// </summary>
public class XmlSaver
{
    public string SerializeObject(object pObject, Type ty)
    {
        using (StringWriter sw = new StringWriter())
        {
            new XmlSerializer(ty).Serialize(sw, pObject);
            return sw.ToString();
        }
    }

    public object DeserializeObject(string pXmlizedString, Type ty)
    {
        using (StringReader sr = new StringReader(pXmlizedString))
        {
            // Returns object, so the caller must cast the result to ty.
            return new XmlSerializer(ty).Deserialize(sr);
        }
    }

    public void CreateXML(string fileName, string thisData)
    {
        // UTF8Encoding(false) writes no byte order mark; WriteAllText creates the file or
        // overwrites it.
        File.WriteAllText(fileName, thisData, new UTF8Encoding(false));
    }

    public string LoadXML(string fileName)
    {
        return File.ReadAllText(fileName, Encoding.UTF8);
    }

    public bool hasFile(string fileName)
    {
        return File.Exists(fileName);
    }
}
