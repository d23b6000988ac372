/*
 * Loads an XML message into one shared static XmlDocument from a file path, a string or a stream,
 * then answers queries against whatever was loaded last. Each loader creates the document on first
 * use, returns whether loading succeeded, and prints any load or parse error instead of throwing.
 * The queries read inner text or attributes from children of a "message" root, of the root named
 * by ClassName, or of any depth by recursive search. A loader or the constructor must run before
 * any query, because every query reads xmlDoc directly.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Vuforia;

public class ReadXml
{
	/// <summary>
	/// Shared by every static method, so each successful load replaces what all queries see.
	/// </summary>
	public static XmlDocument xmlDoc;
	
	public static string className;
	
	//首先把初始化操作放在构造函数中
	public ReadXml()
	{
		if(xmlDoc == null)
		{
			xmlDoc=new XmlDocument();
			// With a null resolver, no external DTDs or entities are fetched while loading.
			xmlDoc.XmlResolver=null;
		}
		
	}
	//定义读xml语句
	public static string ClassName
	{
		get{return className;}
		set{className = value;}
	}
	/// <summary>
	/// Returns false for an empty path without touching the document.
	/// </summary>
	public static bool RWXmlWithxmlPath(string xmlPathtmp)
	{
		//读取xml文件节点信息
		if(xmlDoc==null)
		{
			xmlDoc=new XmlDocument();
			xmlDoc.XmlResolver=null;
		}
		bool ret=false;
    	if(!xmlPathtmp.Equals(string.Empty))
    	{
    		try
    		{
    			// ret is set before the load so it stays true only if Load finishes without
    			// throwing.
    			ret=true;
    			xmlDoc.Load(xmlPathtmp);
    		}
    		catch(Exception e)
			{
    			//提示错误
    			MonoBehaviour.print(e.Message+"	  RWXmlWithxmlPath");
    			ret=false;
			}
    	}
    	//xml文件加载成功
		return ret;
	}
	
	public static bool RWXmlWithxmlString(string xmlStringtmp)
	{
		//读取xml文件节点信息
		if(xmlDoc==null)
		{
			xmlDoc=new XmlDocument();
			xmlDoc.XmlResolver=null;
		}
		bool ret=false;
    	if(!xmlStringtmp.Equals(string.Empty))
    	{
    		try
    		{
    			ret=true;
    			xmlDoc.LoadXml(xmlStringtmp);
    		}
    		catch(Exception e)
			{
    			//提示错误
    			MonoBehaviour.print(e.Message+"	  RWXmlWithxmlString");
    			ret=false;
			}
    	}
    	else
    	{
    		// An empty reply (no connection) leaves nothing to read, not the last reply.
    		xmlDoc.RemoveAll();
    	}
    	//xml文件加载成功
		return ret;
	}
	
	/// <summary>
	/// A null stream returns false without loading anything.
	/// </summary>
	public static bool RWXmlWithStream(Stream inStreamtmp)
	{
		//读取xml文件节点信息
		if(xmlDoc==null)
		{
			xmlDoc=new XmlDocument();
			xmlDoc.XmlResolver=null;
		}
		bool ret=false;
    	if(inStreamtmp!=null)
    	{
    		try
    		{
    			ret=true;
    			xmlDoc.Load(inStreamtmp);
    		}
    		catch(Exception e)
			{
    			//提示错误
    			MonoBehaviour.print(e.Message+"	  RWXmlWithStream");
    			ret=false;
			}
    	}
    	//xml文件加载成功
		return ret;
	}
	//解析数据
	public static string GetElementInnerTextWithName(string parent,string child)
	{
			// GetElementsByTagName searches the whole document, so the first element named parent
			// that has a direct child named child wins: in <m><a><b>1</b></a><a><c>2</c></a></m>,
			// (a, c) returns "2". Reassigning nodeList inside the loop does not disturb the outer
			// foreach, which already holds its enumerator.
			XmlNodeList nodeList=xmlDoc.GetElementsByTagName(parent);
			foreach (XmlNode node in nodeList) {
				if(node.Name.Equals(parent))
				{
					nodeList=node.ChildNodes; 
					foreach (XmlNode n in nodeList) 
					{
						if(n.Name.Equals(child))
						{
							return n.InnerText;
						}
					}
				}
			}
			
		return string.Empty;
	}
	public static string GetElementInnerTextWithName(string elementname)
	{
		// The search starts from the document's root element, past any XML declaration.
		XmlNode firstnode=xmlDoc.DocumentElement;
		return GetElementInnerTextWithName(firstnode,elementname);
	}
	/// <summary>
	/// Depth-first search in which each node is checked before its descendants, and each earlier
	/// sibling's subtree before later siblings. No match returns an empty string, the same as a
	/// match with empty text.
	/// </summary>
	public static string GetElementInnerTextWithName(XmlNode xmlnode,string elementname)
	{
			XmlNodeList nodeList=xmlnode.ChildNodes; 
			foreach (XmlNode n in nodeList) 
			{
				if(n.Name.Equals(elementname))
				{
					return n.InnerText;
				}
				string found=GetElementInnerTextWithName(n,elementname);
				if(!found.Equals(string.Empty))
				{
					return found;
				}
			}
			
		return string.Empty;
	}
	//----------取Head数据-----------
	public static List<string> getHeadWithProperty(string classString,string element)
	{
		List<string> strlist=new List<string>();
		
		try
		{
			// SelectSingleNode("message") matches only a root element named message; otherwise xn
			// is null, and the resulting exception is printed and an empty list returned.
			XmlNode xn=xmlDoc.SelectSingleNode("message");
			XmlNodeList xnl=xn.ChildNodes;
			
			foreach (XmlNode xn1 in xnl) 
			{
				if(xn1.Name.Equals(classString))
				{
					XmlElement xe=(XmlElement)xn1;
					XmlNodeList xnl1=xe.ChildNodes;
					foreach (XmlNode xn2 in xnl1) 
					{
						if(xn2.Name.Equals(element))
						{
							strlist.Add(xn2.InnerText);
						}
					}
				}
			}
		}
		catch(Exception e)
		{
			MonoBehaviour.print(e.Message);
		}
		return strlist;
	}
	public static List<string> getHeadWithProperty(string property)
	{
		List<string> strlist=new List<string>();
		// Runs only after ClassName is set to a nonempty root name, which is then evaluated as an
		// XPath.
		if(!className.Equals(string.Empty))
		{
			try
			{
				XmlNode xn=xmlDoc.SelectSingleNode(className);
				XmlNodeList xnl=xn.ChildNodes;
				foreach (XmlNode xnchild in xnl) 
				{
					if(xnchild.Name.Equals(property))
					{
						strlist.Add(xnchild.InnerText);
					}
				}
			}
			catch(Exception e)
			{
				MonoBehaviour.print(e.Message);
			}
		}
		return strlist;
	}
	
	public static List<string> getHeadWithAttribute(string element,string attribute)
	{
		List<string> strlist=new List<string>();
		try
		{
			XmlNode xn=xmlDoc.SelectSingleNode("message");
			XmlNodeList xnl=xn.ChildNodes;
			
			foreach (XmlNode xn1 in xnl) 
			{
				if(xn1.Name.Equals(element))
				{
					XmlElement xe=(XmlElement)xn1;
					// GetAttribute gives an empty string when the attribute is missing, so the
					// list still gets one entry per matching element.
					strlist.Add(xe.GetAttribute(attribute));
				}
			}
		}
		catch(Exception e)
		{
			MonoBehaviour.print(e.Message);
		}
		return strlist;
	}
	public static XmlNodeList GetXmlNodeList(string element)
	{
		// Tag-name search over the whole document, at any depth.
		XmlNodeList nodeList=xmlDoc.GetElementsByTagName(element);
		return nodeList;
	}
		
}
