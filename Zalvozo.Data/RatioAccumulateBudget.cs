/*
 * Extends the overhead ratio node with one extra flag, 雑費計上, and its own XML form. The XML
 * constructor lets the base read the node first and then reads the flag. CreateXMLNode writes
 * everything under a 率計上_実行予算 element: the flag first, then the base totals, rates, input modes
 * and input values, and last the three item lists.
 */
using System;
using System.Xml;
using Sogo.Tools;

namespace Zalvozo.Data
{
	/// <summary>
	/// Execution-budget variant of the overhead ratio node that adds the 雑費計上 flag, which defaults
	/// to true when read from XML.
	/// </summary>
	public class RatioAccumulateBudget : RatioAccumulate
	{
		/// <summary>
		/// Creating the object without XML leaves this false, while reading a node that lacks the
		/// element gives true.
		/// </summary>
		public bool 雑費計上;

		public RatioAccumulateBudget ()
		{
		}

		public RatioAccumulateBudget (XmlNode xmlNode, string version) : base (xmlNode, version)
		{
			// The base constructor has already run with the same node; on null the flag keeps its
			// field default of false.
			if (xmlNode == null) {
				return ;
			}
			this.雑費計上 = Xml.GetValueBool (xmlNode, "雑費計上", true);
		}

		public override XmlNode CreateXMLNode (ZalvozoData dom)
		{
			// Each saved value is appended by name here, so a field left out of this list is not
			// written by this override.
			XmlElement aNode = dom.CreateElement ("率計上_実行予算");

			// bool.ToString writes True or False, unlike the integer input-mode flags further
			// down.
			aNode.AppendChild (dom.CreateElement ("雑費計上", this.雑費計上.ToString ()));
			aNode.AppendChild (dom.CreateElement ("直接工事費", this.直接工事費.ToString ()));
			aNode.AppendChild (dom.CreateElement ("共通仮設費率", this.共通仮設費率.ToString ()));
			aNode.AppendChild (dom.CreateElement ("共通仮設費金額", this.共通仮設費金額.ToString ()));
			aNode.AppendChild (dom.CreateElement ("共通仮設費積上", this.共通仮設費積上.ToString ()));
			// Input-mode flags are stored as integers, not as True/False.
			aNode.AppendChild (dom.CreateElement ("共通仮設費率入力",
												  Convert.ToInt32 (this.共通仮設費率入力).ToString ()));
			aNode.AppendChild (dom.CreateElement ("共通仮設費率入力値", this.共通仮設費率入力値.ToString ()));
			aNode.AppendChild (dom.CreateElement ("共通仮設費金額入力値", this.共通仮設費金額入力値.ToString ()));
			aNode.AppendChild (dom.CreateElement ("現場管理費率", this.現場管理費率.ToString ()));
			aNode.AppendChild (dom.CreateElement ("現場管理費金額", this.現場管理費金額.ToString ()));
			aNode.AppendChild (dom.CreateElement ("現場管理費積上", this.現場管理費積上.ToString ()));
			aNode.AppendChild (dom.CreateElement ("現場管理費率入力",
												  Convert.ToInt32 (this.現場管理費率入力).ToString ()));
			aNode.AppendChild (dom.CreateElement ("現場管理費率入力値", this.現場管理費率入力値.ToString ()));
			aNode.AppendChild (dom.CreateElement ("現場管理費金額入力値", this.現場管理費金額入力値.ToString ()));
			aNode.AppendChild (dom.CreateElement ("一般管理費率", this.一般管理費率.ToString ()));
			aNode.AppendChild (dom.CreateElement ("一般管理費金額", this.一般管理費金額.ToString ()));
			aNode.AppendChild (dom.CreateElement ("一般管理費積上", this.一般管理費積上.ToString ()));
			aNode.AppendChild (dom.CreateElement ("一般管理費率入力",
												  Convert.ToInt32 (this.一般管理費率入力).ToString ()));
			aNode.AppendChild (dom.CreateElement ("一般管理費率入力値", this.一般管理費率入力値.ToString ()));
			aNode.AppendChild (dom.CreateElement ("一般管理費金額入力値", this.一般管理費金額入力値.ToString ()));
			aNode.AppendChild (dom.CreateElement ("共通仮設費率対象金額", this.共通仮設費率対象金額.ToString ()));
			aNode.AppendChild (dom.CreateElement ("現場管理費率対象金額", this.現場管理費率対象金額.ToString ()));
			aNode.AppendChild (dom.CreateElement ("一般管理費率対象金額", this.一般管理費率対象金額.ToString ()));
			aNode.AppendChild (dom.CreateElement ("工事価格", this.工事価格.ToString ()));
			aNode.AppendChild (dom.CreateElement ("消費税", this.消費税.ToString ()));
			aNode.AppendChild (dom.CreateElement ("請負金額", this.請負金額.ToString ()));
			// Revise is stored under the element name 補正の有無.
			aNode.AppendChild (dom.CreateElement ("補正の有無", this.Revise.ToString ()));
			// The three item lists go last, through a three-argument CreateXMLNode overload that
			// takes the list and its element name.
			aNode.AppendChild (this.CreateXMLNode (dom, this.共通仮設, "共通仮設項目"));
			aNode.AppendChild (this.CreateXMLNode (dom, this.現場管理, "現場管理項目"));
			aNode.AppendChild (this.CreateXMLNode (dom, this.一般管理, "一般管理項目"));

			return aNode;
		}
	}
}
