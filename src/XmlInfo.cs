using System.Xml;
using UnityEngine;

/// <summary>
/// Base of the infos read from XML: the root element's attributes, starting with id.
/// </summary>
public class XmlInfo
{
    private int _id;

    public XmlInfo()
    {
    }

    /// <summary>
    /// Reads the XML of a TextAsset under Resources.
    /// </summary>
    public XmlInfo(string assetName)
    {
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(Resources.Load<TextAsset>(assetName).text);
        Parse(xml.DocumentElement);
    }

    public XmlInfo(XmlDocument xml)
    {
        Parse(xml.DocumentElement);
    }

    public int id
    {
        get { return _id; }
    }

    public virtual void Parse(XmlNode xml)
    {
        _id = ParseInt(xml.Attributes.GetNamedItem("id"));
    }

    /// <summary>
    /// A missing attribute reads as 0.
    /// </summary>
    protected int ParseInt(XmlNode _node)
    {
        if (_node == null)
        {
            return 0;
        }
        return int.Parse(_node.Value);
    }
}
