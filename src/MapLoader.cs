/*
 * Turns a map XML file stored under Resources/Maps into a list of TransInfor entries, one per obj
 * element of the root. Each entry holds a pool key name, a position, an optional tag and an
 * optional attribute string. PoolController.UsePoolObject consumes these entries one at a time to
 * place pooled objects.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

public class MapLoader : MonoBehaviour
{

    public List<TransInfor> ReadNextXmlFile(string fileName)
    {
        string XmlVersion = "0";//현재 사용되지 않는 데이터 

        if (fileName.Equals(string.Empty) || fileName.Equals(null))
        {
            Debug.LogError(" fileName is null  ");
        }

        // The path is relative to a Resources folder, has no file extension, and must name a
        // TextAsset.
        TextAsset xmlData = (TextAsset)Resources.Load(("Maps/" + fileName), typeof(TextAsset));

        Stream stream = new MemoryStream(xmlData.bytes);

        XmlReaderSettings settings = new XmlReaderSettings();
        // With no resolver set on either the reader or the document, DTDs and external entities in
        // the map are not fetched.
        settings.XmlResolver = null;
        XmlReader reader = XmlReader.Create(stream, settings);
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;

        xmlDoc.Load(reader);

        // Index 1 assumes the document's first child is the XML declaration and that the root
        // element comes second.
        XmlNode xmlNode = xmlDoc.ChildNodes[1];//OBJECTS를 말하는 것!!
        XmlNodeList xmlNodeList = xmlNode.SelectNodes("obj");
   
        List<TransInfor> objList = new List<TransInfor>();

        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            // Defaults for each obj: a missing coordinate stays 0, and a missing name, tag or
            // attribute stays empty, which PoolController reads as no tag or attribute. Unknown
            // child elements are ignored, and a repeated one keeps its last value.
            float x = 0f;
            float y = 0f;
            float z = 0f;

            string objName = string.Empty;
            string objTag = string.Empty;
            string objAttribute = string.Empty;

            for (int j = 0; j < xmlNodeList[i].ChildNodes.Count; j++)
            {
                /// NAME
                if (xmlNodeList[i].ChildNodes.Item(j).Name.Equals("Name"))
                {
                    objName = xmlNodeList[i].ChildNodes.Item(j).InnerText;
                }/// POSITION
                else if (xmlNodeList[i].ChildNodes.Item(j).Name.Equals("x"))
                {
                    // Maps write "1.5" whatever the device's locale.
                    x = float.Parse(xmlNodeList[i].ChildNodes.Item(j).InnerText, CultureInfo.InvariantCulture);
                }
                else if (xmlNodeList[i].ChildNodes.Item(j).Name.Equals("y"))
                {
                    y = float.Parse(xmlNodeList[i].ChildNodes.Item(j).InnerText, CultureInfo.InvariantCulture);
                }
                else if (xmlNodeList[i].ChildNodes.Item(j).Name.Equals("z"))
                {
                    z = float.Parse(xmlNodeList[i].ChildNodes.Item(j).InnerText, CultureInfo.InvariantCulture);
                }/// TAG
                else if (xmlNodeList[i].ChildNodes.Item(j).Name.Equals("tag"))
                {
                    objTag = xmlNodeList[i].ChildNodes.Item(j).InnerText;
                }
                else if (xmlNodeList[i].ChildNodes.Item(j).Name.Equals("attribute"))
                {
                    objAttribute = xmlNodeList[i].ChildNodes.Item(j).InnerText;
                }
            }

            TransInfor tInfo = new TransInfor(objName, new Vector3(x, y, z), objTag, objAttribute);
            objList.Add(tInfo);
        }

        return objList;
    }
}
