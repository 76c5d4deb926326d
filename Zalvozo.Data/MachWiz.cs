/*
 * Stores one machine wizard selection: three classification strings, a name, and a list of
 * explanation and setting pairs. The content can be read from XML, written back with the same
 * element names, or copied from another instance. MachWizParam is the pair type held in the list.
 */
using System;
using System.Collections.Generic;

namespace Zalvozo.Data
{
 public class MachWizContent
 {
  public string MachWiz大;
  public string MachWiz中;
  public string MachWiz小;
  public string 名称;
  public List<MachWizParam> MachWizList;
  /// <summary>
  /// Empty strings and an empty list give every field a non-null start. The XML constructor relies
  /// on this by chaining to this constructor.
  /// </summary>
  public MachWizContent()
  {
   this.MachWiz大 = "";
   this.MachWiz中 = "";
   this.MachWiz小 = "";
   this.名称 = "";
   this.MachWizList = new List<MachWizParam>();
  }
  public MachWizContent(System.Xml.XmlNode xmlNode, string version)
   : this()
  {
   this.MachWiz大 = Sogo.Tools.Xml.GetValueString(xmlNode, "MachWiz大");
   this.MachWiz中 = Sogo.Tools.Xml.GetValueString(xmlNode, "MachWiz中");
   this.MachWiz小 = Sogo.Tools.Xml.GetValueString(xmlNode, "MachWiz小");
   this.名称 = Sogo.Tools.Xml.GetValueString(xmlNode, "名称");
   //子供を探索していく
   System.Xml.XmlNode node = xmlNode.SelectSingleNode("MachWizList");
   // A missing MachWizList element leaves the list empty. Each Contents element becomes one pair,
   // in document order, and a missing Explanation or Establish is read through
   // Sogo.Tools.Xml.GetValueString.
   if (node != null)
   {
    System.Xml.XmlNodeList ltNodes = node.SelectNodes("Contents");
    for (int i = 0; ltNodes != null && i < ltNodes.Count; i++)
    {
     this.MachWizList.Add(new MachWizParam(Sogo.Tools.Xml.GetValueString(ltNodes[i], "Explanation"), Sogo.Tools.Xml.GetValueString(ltNodes[i], "Establish")));
    }
   }
  }
  /// <summary>
  /// XMLノードを構築
  /// </summary>
  public System.Xml.XmlNode CreateXMLNode(ZalvozoData ed)
  {
   //ノード作成
   System.Xml.XmlElement node = ed.CreateElement("MachWizListElement");
   //プロパティ
   System.Xml.XmlElement prop;
   //分類
   prop = ed.CreateElement("MachWiz大", this.MachWiz大);
   node.AppendChild(prop);
   //分類
   prop = ed.CreateElement("MachWiz中", this.MachWiz中);
   node.AppendChild(prop);
   //分類
   prop = ed.CreateElement("MachWiz小", this.MachWiz小);
   node.AppendChild(prop);
   //名称
   prop = ed.CreateElement("名称", this.名称);
   node.AppendChild(prop);
   // The list is written as MachWizList with one Contents element per pair, the same names the XML
   // constructor reads. The MachWizList element is written even when the list is empty.
   System.Xml.XmlElement listElement = ed.CreateElement("MachWizList");
   for (int i = 0; i < this.MachWizList.Count; i++)
   {
    System.Xml.XmlElement list = ed.CreateElement("Contents");
    prop = ed.CreateElement("Explanation", MachWizList[i].Explanation);
    list.AppendChild(prop);
    prop = ed.CreateElement("Establish", MachWizList[i].Establish);
    list.AppendChild(prop);
    listElement.AppendChild(list);
   }
   node.AppendChild(listElement);
   return node;
  }

  public void Copy(MachWizContent src)
  {
	this.MachWiz大 = src.MachWiz大;
	this.MachWiz中 = src.MachWiz中;
	this.MachWiz小 = src.MachWiz小;
	this.名称 = src.名称;
	// A new list and new MachWizParam objects are created, so later changes to the pairs or list
	// of src do not reach this instance.
	this.MachWizList = new List<MachWizParam>();
	for (int i = 0; i < src.MachWizList.Count; i++)
	{
		this.MachWizList.Add(new MachWizParam(src.MachWizList[i].Explanation , src.MachWizList[i].Establish));
	}
  }
 }
 /// <summary>
 /// Holds one explanation and setting pair of a MachWizContent list. Both values are kept exactly
 /// as given to the constructor.
 /// </summary>
 public class MachWizParam
 {
  public String Explanation;
  public String Establish;
  public MachWizParam(String explanation,String establish)
  {
   Explanation = explanation;
   Establish = establish;
  }
 }
}
