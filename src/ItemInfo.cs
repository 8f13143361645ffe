/*
 * Holds a grid position (row, col) and a type for an item described by XML, adding these to what
 * XmlInfo parses; the values can only be set through Parse.
 */
using System.Xml;


public class ItemInfo : XmlInfo
{
	private int _row;
	private int _col;

	private int _type;

	public ItemInfo()
	{
	}
	public ItemInfo(string assetName) : base(assetName)
	{
	}

	public ItemInfo(XmlDocument xml) : base(xml)
	{
	}

	public int row
	{
		get {return _row;}
	}

	public int col
	{
		get {return _col;}
	}

	public int type
	{
		get {return _type;}
	}

	/// <summary>
	/// Runs the base parse first, then reads the "row", "col" and "type" attributes of the same
	/// node through ParseInt.
	/// </summary>
	public override void Parse(XmlNode xml)
	{
		base.Parse(xml);
		_row = ParseInt(xml.Attributes.GetNamedItem("row"));
		_col = ParseInt(xml.Attributes.GetNamedItem("col"));

		_type = ParseInt(xml.Attributes.GetNamedItem("type"));
	}
}
