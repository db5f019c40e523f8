/*
 * Reads an XML table schema, made of a Struct element and its Param children, into a list of field
 * descriptions. It then builds C# source for a record class derived from BaseContent and a holder
 * class derived from BaseHolder. The constructor does all the parsing, collecting each Param in
 * document order. Generated text builds up in the shared CodeText, so BeginText, ParserClass and
 * EndText must run in that order: ParserClass opens the class body that EndText closes.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System;

public class MyXmlReader
{
	/// <summary>
	/// Set from the last Struct element visited; it names the generated record and the holder's
	/// type argument, so it must be set before ParserClass and EndText run.
	/// </summary>
	public string className;
	/// <summary>
	/// Each entry's index is a position within the list for that field's own type, so two fields of
	/// different types may share an index.
	/// </summary>
	public List<XmlData> xmlList = new List<XmlData>();
	string m_holdClass;

	public MyXmlReader(string xmlPath,string holdClass)
	{
		m_holdClass = holdClass;
		XmlDocument doc = new XmlDocument();
		// With no resolver, loading does not fetch external resources such as DTDs.
		doc.XmlResolver = null;
		doc.Load(xmlPath);
		// Only top-level nodes are looped here and VisitNode recurses into the rest; VisitEnter as
		// written always returns true, so every node is visited.
		foreach (XmlNode node in doc.ChildNodes) {
			if (!VisitNode(node))
				break;
		}
	}

	/// <summary>
	/// Linear scan returning the first match or null; since indices restart per type, an int and a
	/// string both at index 1 return whichever was declared first.
	/// </summary>
	public XmlData GetData(int index)
	{
		foreach (var item in xmlList)
		{
			if (item.index == index)
				return item;
		}
		return null;
	}

	private bool VisitNode(XmlNode xmlNode)
	{
		if (xmlNode.NodeType != XmlNodeType.Element) return true;
		XmlElement xmlElem = (XmlElement)xmlNode;
		if(!VisitEnter(xmlElem)) {
			return false;
		}
		// Children are visited after their parent, so the Struct name is read before its Params;
		// child results are ignored.
		foreach (XmlNode childNode in xmlNode.ChildNodes) {
			VisitNode(childNode); 
		}
		return true;
	}
	private bool VisitEnter(XmlElement xmlElem) 
	{
		if (xmlElem.Name == "Struct") {
			className = xmlElem.GetAttribute("name");
		} else if(xmlElem.Name == "Param") {
			XmlData xmlData = new XmlData();
			// Spaces are stripped so "Max Wave" becomes the identifier MaxWave in generated code.
			xmlData.name = xmlElem.GetAttribute("name").Replace(" ", string.Empty);
			// A non-numeric index makes Convert.ToInt32 throw FormatException, aborting the
			// constructor.
			xmlData.index = System.Convert.ToInt32(xmlElem.GetAttribute("index"));
			// Lower-casing lets schema types such as IntList or Vector3 match the lower-case cases
			// in ParserClass.
			xmlData.type = xmlElem.GetAttribute("type").ToLower();
			xmlData.split1 = xmlElem.GetAttribute("split1").ToCharArray();
			xmlData.split2 = xmlElem.GetAttribute("split2").ToCharArray();
			xmlData.desc = xmlElem.GetAttribute("desc");
			xmlList.Add(xmlData);
		}
		return true;
	}


	/// <summary>
	/// Starts null and is never cleared, so running the generation steps twice on one reader
	/// appends a second copy.
	/// </summary>
	string CodeText;

	void BeginText()
	{
		CodeText += "using UnityEngine;\n";
		CodeText += "using System.Collections;\n";
		CodeText += "using System.Collections.Generic;\n";
		CodeText += "using System;\n";
		CodeText += "\n";
		CodeText += "[System.Serializable]\n";
	}

	void EndText()
	{
		CodeText += "\n}\n";
		CodeText += "\n";
		CodeText += "public class "+m_holdClass+" : BaseHolder<"+ className +">\n";
		CodeText += "{\n}";
	}

	static Dictionary<string,int> lc;

	/// <summary>
	/// Emits one public field per Param and collects the matching Init assignments separately,
	/// adding them after all fields. For example, an int Param MaxWave at index 7 yields "public
	/// int MaxWave" and "MaxWave = element.intList[7]". Types missing from the switch produce
	/// neither line.
	/// </summary>
	void ParserClass()
	{
		CodeText += "public class " + className + " : BaseContent\n";
		CodeText += "{\n";

		string InitString = string.Empty;
		foreach (XmlData item in xmlList) {
			switch (item.type) {
			case "int":
				CodeText += "\t\tpublic int " + item.name + ";//" + item.desc + "\n";
				InitString += "\t\t\t\t" + item.name + " = element.intList[" + item.index  + "];\n";
				break;
			case "string":
				CodeText += "\t\tpublic string " + item.name + ";//" + item.desc + "\n";
				InitString += "\t\t\t\t" + item.name + " = element.stringList[" + item.index  + "];\n";
				break;
			case "byte":
				CodeText += "\t\tpublic byte " + item.name + ";//" + item.desc + "\n";
				InitString += "\t\t\t\t" + item.name + " = element.byteList[" + item.index  + "];\n";
				break;
			case "float":
				CodeText += "\t\tpublic float " + item.name + ";//" + item.desc + "\n";
				InitString += "\t\t\t\t" + item.name + " = element.floatList[" + item.index  + "];\n";
				break;
			case "bool":
				CodeText += "\t\tpublic bool " + item.name + ";//" + item.desc + "\n";
				InitString += "\t\t\t\t" + item.name + " = element.boolList[" + item.index  + "];\n";
				break;
			// List types assign the list inside the wrapper at that index, not the wrapper itself.
			case "intlist":
				CodeText += "\t\tpublic List<int> " + item.name + ";//" + item.desc + "\n";
				InitString += "\t\t\t\t" + item.name + " = element.intContentList[" + item.index  + "].list;\n";
				break;
			case "stringlist":
				CodeText += "\t\tpublic List<string> " + item.name + ";//" + item.desc + "\n";
				InitString += "\t\t\t\t" + item.name + " = element.stringContentList[" + item.index  + "].list;\n";
				break;
			case "floatlist":
				CodeText += "\t\tpublic List<float> " + item.name + ";//" + item.desc + "\n";
				InitString += "\t\t\t\t" + item.name + " = element.floatContentList[" + item.index  + "].list;\n";
				break;
			case "bytelist":
				CodeText += "\t\tpublic List<byte> " + item.name + ";//" + item.desc + "\n";
				InitString += "\t\t\t\t" + item.name + " = element.byteContentList[" + item.index  + "].list;\n";
				break;
			case "stringlistlist":
				CodeText += "\t\tpublic List<BaseStringContent> " + item.name + ";//" + item.desc + "\n";
				InitString += "\t\t\t\t" + item.name + " = element.stringContentListList[" + item.index  + "].list;\n";
				break;
			case "intlistlist":
				CodeText += "\t\tpublic List<BaseIntContent> " + item.name + ";//" + item.desc + "\n";
				InitString += "\t\t\t\t" + item.name + " = element.intContentListList[" + item.index  + "].list;\n";
				break;
			case "floatlistlist":
				CodeText += "\t\tpublic List<BaseFloatContent> " + item.name + ";//" + item.desc + "\n";
				InitString += "\t\t\t\t" + item.name + " = element.floatContentListList[" + item.index  + "].list;\n";
				break;
			case "vector2":
				CodeText += "\t\tpublic Vector2 " + item.name + ";//" + item.desc + "\n";
				InitString += "\t\t\t\t" + item.name + " = element.vector2List[" + item.index  + "];\n";
				break;
			case "vector3":
				CodeText += "\t\tpublic Vector3 " + item.name + ";//" + item.desc + "\n";
				InitString += "\t\t\t\t" + item.name + " = element.vector3List[" + item.index  + "];\n";
				break;
			case "color":
				CodeText += "\t\tpublic Color " + item.name + ";//" + item.desc + "\n";
				InitString += "\t\t\t\t" + item.name + " = element.colorList[" + item.index  + "];\n";
				break;
			}
		}
		CodeText += "\n";
		CodeText += "    public override void Init(FileStreamElement element)\n";
		CodeText += "    {\n";
		CodeText += InitString;
		CodeText += "    }\n";
	}
}
