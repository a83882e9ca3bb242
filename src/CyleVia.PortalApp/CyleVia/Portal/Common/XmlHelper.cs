/*
 * Wraps one in-memory XmlDocument, loaded from a string, and offers XPath-based reads, in-place
 * edits and conversion of selected nodes into DataTable or DataView results. Read methods query
 * the shared ObjXmlDoc directly. Write methods first call InsertNode to build any missing path
 * segments under the Root element, then set text or append children. The table methods serialize
 * the selected node's OuterXml into a DataSet, take its first inferred table, and add any columns
 * from the caller's list that the inferred schema lacks. A missing or empty node therefore still
 * yields a table with the expected columns.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using CyleVia.PortalApp.Helpers;

namespace CyleVia.Portal.Common
{
    /// <summary>
    /// xml格式化工具。
    /// </summary>
    public class XmlHelper
    {
        /// <summary>
        /// Holds the string that was actually loaded, after the empty-to-Root substitution; it is
        /// assigned only when loading succeeds, and no method in this class changes it after later
        /// edits.
        /// </summary>
        protected string StrXmlFile;
        /// <summary>
        /// The single document that every read and write method in this class works on.
        /// </summary>
        protected XmlDocument ObjXmlDoc = new XmlDocument();

        /// <summary>
        /// xml格式化初始化。
        /// </summary>
        /// <param name="xmlString">xml字符串</param>
        public XmlHelper(string xmlString)
        {
            try
            {
                // Null or empty input becomes the same empty Root document as XmlEmptyString, so
                // InsertNode always finds a Root element to build under.
                if (string.IsNullOrEmpty(xmlString))
                {
                    xmlString = "<Root></Root>";
                }
                ObjXmlDoc.LoadXml(xmlString);
            }
            catch (Exception ex)
            {
                // Load failures such as malformed XML are reported to Sentry and then rethrown, so
                // the constructor never yields a helper with an unloaded document.
                TextHelper.SendSentryException(ex, "");
                throw ex;
            }
            StrXmlFile = xmlString;

        }

        /// <summary>
        /// 获取xml文档对象。
        /// </summary>
        /// <returns></returns>
        public XmlDocument GetXmlDoc()
        {
            // Returns the live document held in the field, so edits made through it are visible to
            // every other method of this helper.
            return this.ObjXmlDoc;
        }

        /// <summary>
        /// xml为空字符串。
        /// </summary>
        public static string XmlEmptyString
        {
            get
            {
                // Same text the constructor substitutes for null or empty input.
                return "<Root></Root>";
            }
        }


        /// <summary>
        /// 获取DataView结果集。
        /// </summary>
        /// <param name="nodePath"></param>
        /// <returns></returns>
        public DataView GetDataView(string nodePath)
        {
            // Returns the default view of the first table that DataSet inference finds in the
            // node's XML, or null when the path is empty, selects nothing, or yields no table; no
            // column list is applied, so the schema depends entirely on the data.
            DataTable dataList = null;
            if (!string.IsNullOrEmpty(nodePath))
            {
                XmlNode xmlNode = this.ObjXmlDoc.SelectSingleNode(nodePath);
                if (xmlNode != null)
                {
                    DataSet ds = new DataSet();
                    System.IO.StringReader reader = new System.IO.StringReader(xmlNode.OuterXml);
                    ds.ReadXml(reader);

                    //读取成功
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        dataList = ds.Tables[0];
                    }
                }
            }

            if (dataList == null)
                return null;
            else
                return dataList.DefaultView;
        }


        /// <summary>
        /// 創建DataTable結果集。
        /// </summary>
        /// <param name="nodePath">获取路径。</param>
        /// <param name="cols">创建数据集格式。</param>
        /// <returns></returns>
        public DataTable GetDataTable(string nodePath, IList<DataColumn> cols)
        {
            // An empty path or a path that selects nothing leaves the node null, and
            // CreateDataTable then returns an empty table built from cols.
            XmlNode xmlNode = null;
            if (!string.IsNullOrEmpty(nodePath))
            {
                xmlNode = this.ObjXmlDoc.SelectSingleNode(nodePath);
            }
            return CreateDataTable(xmlNode, cols, true);
        }

        /// <summary>
        /// 使用屬性值，創建DataTable結果集。
        /// </summary>
        /// <param name="nodePath">节点路径。</param>
        /// <param name="nodeAttrName">属性名。</param>
        /// <param name="nodeAttrValue">属性值。</param>
        /// <param name="cols">所有matrix字段。</param>
        /// <returns></returns>
        public DataTable GetDataTable(string nodePath, string nodeAttrName, string nodeAttrValue, IList<DataColumn> cols)
        {
            XmlNode xmlNode = null;
            if (!string.IsNullOrEmpty(nodePath))
            {
                XmlNodeList xlm = this.GetNodeList(nodePath);
                // The loop does not stop at a match, so when several nodes carry the attribute
                // value the last one wins; the comparison is an exact, case-sensitive string
                // match.
                foreach (XmlNode n in xlm)
                {
                    if (n.Attributes[nodeAttrName] != null
                        && n.Attributes[nodeAttrName].InnerText == nodeAttrValue)
                    {
                        xmlNode = n;
                    }
                }
            }

            return CreateDataTable(xmlNode, cols, true);
        }

        /// <summary>
        /// 當node為空時填充空數據。
        /// </summary>
        /// <param name="nodePath">节点路径。</param>
        /// <param name="cols">表格列。</param>
        /// <param name="newRowsCountWhenNull">空數據行數量(empty row)。</param>
        /// <returns></returns>
        public DataTable GetDataTable(string nodePath, IList<DataColumn> cols, int newRowsCountWhenNull)
        {
            XmlNode xmlNode = null;
            if (!string.IsNullOrEmpty(nodePath))
            {
                xmlNode = this.ObjXmlDoc.SelectSingleNode(nodePath);
            }
            // CreateDataTable guarantees every column in cols exists, so the filler rows below
            // have the full schema.
            DataTable dt = CreateDataTable(xmlNode, cols, true);

            //添加空數據
            if (dt.Rows.Count == 0)
            {
                // Filler rows are added only when the result has no rows, and their fields hold
                // DBNull; for example a missing node with newRowsCountWhenNull = 3 gives three
                // blank rows, while zero or a negative count adds none.
                for (int i = 0; i < newRowsCountWhenNull; i++)
                {
                    DataRow dr = dt.NewRow();
                    dt.Rows.Add(dr);
                }
            }
            return dt;
        }

        /// <summary>
        /// 檢查XML節點是否存在。
        /// </summary>
        /// <param name="nodePath">节点路径。</param>
        /// <returns></returns>
        public bool ExistsNode(string nodePath)
        {
            // True when the XPath selects at least one node; only the first match is fetched.
            XmlNode xnode = this.ObjXmlDoc.SelectSingleNode(nodePath);
            return xnode != null;
        }

        /// <summary>
        /// 获取节点。
        /// </summary>
        /// <param name="nodePath">节点路径。</param>
        /// <returns>节点实例。</returns>       
        public XmlNode GetNode(string nodePath)
        {
            return this.ObjXmlDoc.SelectSingleNode(nodePath);
        }

        /// <summary>
        /// 获取指定节点的值。
        /// </summary>
        /// <param name="nodePath">节点路径。</param>
        /// <returns>xml节点的InnerText。</returns>
        public string GetNodeValue(string nodePath)
        {
            // A missing node and a node with empty text both give an empty string, so use
            // ExistsNode when the difference matters.
            if (string.IsNullOrEmpty(nodePath))
                return string.Empty;

            XmlNode xnode = this.ObjXmlDoc.SelectSingleNode(nodePath);
            if (xnode != null)
            {
                // InnerText joins the text of all descendants, not just the node's direct text.
                return xnode.InnerText;
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取指定节点下的节点列表。
        /// </summary>
        /// <param name="nodePath">节点路径。</param>
        /// <returns>节点列表实例。</returns>
        public XmlNodeList GetNodeList(string nodePath)
        {
            return this.ObjXmlDoc.SelectNodes(nodePath);
        }

        /// <summary>
        /// 获取指定节点的属性值。
        /// </summary>
        /// <param name="xmlPathNode">节点路径。</param>
        /// <param name="attrName">属性名称。</param>
        /// <returns></returns>
        public string GetNodeAttrValue(string xmlPathNode, string attrName)
        {
            XmlNode xnode = this.ObjXmlDoc.SelectSingleNode(xmlPathNode);
            if (xnode != null && xnode.Attributes != null && xnode.Attributes.Count > 0)
            {
                // Returns an empty string when the node is missing, has no attributes, or lacks
                // the named attribute.
                return xnode.Attributes[attrName]?.InnerText ?? string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// 替换xml文本，在字符串头尾添加cdata节点符号。
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ReplaceXml(object str)
        {
            if (str == null)
                return string.Empty;
            // Null becomes an empty string; any other value goes through ToString to the string
            // overload.
            return ReplaceXml(str.ToString());
        }

        /// <summary>
        /// 替换xml文本，在字符串头尾添加cdata节点符号。
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ReplaceXml(string str)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;
            // Empty input stays empty rather than becoming an empty CDATA section; for example
            // "a<b" becomes "<![CDATA[a<b]]>".
            return ("<![CDATA[" + str + "]]>");
        }

        /// <summary>
        /// 修改节点值。
        /// </summary>
        /// <param name="nodePath">节点路径。</param>
        /// <param name="childNodeList">子节点键/值对列表。</param>
        public void UpdateNodeValue(string nodePath, Dictionary<string, string> childNodeList)
        {
            if (string.IsNullOrEmpty(nodePath))
                return;

            // Creates the target path first so that the children below have a parent to attach to.
            this.InsertNode(nodePath);
            XmlNode xnode = this.ObjXmlDoc.SelectSingleNode(nodePath);
            // Covers paths that still select nothing after InsertNode has run.
            if (xnode == null)
            {
                return;
            }
            foreach (string key in childNodeList.Keys)
            {
                // Each key serves both as a relative XPath step and as the new element's name. For
                // example {"Name":"x"} on "Root/User" updates the first Root/User/Name or appends
                // a new Name element.
                XmlNode childNode = this.ObjXmlDoc.SelectSingleNode(nodePath + "/" + key);
                if (childNode != null)
                {
                    childNode.InnerText = childNodeList[key];
                }
                else
                {
                    var newNode = this.ObjXmlDoc.CreateElement(key);
                    newNode.InnerText = childNodeList[key];
                    xnode.AppendChild(newNode);
                }
            }
        }

        /// <summary>
        /// 修改节点值。
        /// </summary>
        /// <param name="nodePath">节点路径。</param>
        /// <param name="nodeValue">int类型的节点值。</param>
        public void UpdateNodeValue(string nodePath, int nodeValue)
        {
            this.UpdateNodeValue(nodePath, nodeValue.ToString());
        }

        /// <summary>
        /// 修改节点值。
        /// </summary>
        /// <param name="nodePath">节点路径。</param>
        /// <param name="nodeValue">string类型的节点值。</param>
        public void UpdateNodeValue(string nodePath, string nodeValue)
        {
            if (string.IsNullOrEmpty(nodePath))
                return;

            // Relies on InsertNode having made the path selectable before its text is replaced.
            this.InsertNode(nodePath);
            XmlNode xnode = this.ObjXmlDoc.SelectSingleNode(nodePath);
            xnode.InnerText = nodeValue;
        }


        /// <summary>
        /// 删除节点。
        /// </summary>
        /// <param name="path">节点路径。</param>
        public void DeleteNode(string path)
        {

            if (string.IsNullOrWhiteSpace(path)) return;
            // The parent path is the text before the last slash, or "/" when there is no slash or
            // it comes first; for example "Root/Items/Item" gives "Root/Items" and "Root" gives
            // "/".
            string parentPath = path.LastIndexOf("/") > 0 ? path.Substring(0, path.LastIndexOf("/")) : "/";
            XmlNode parentnode = this.ObjXmlDoc.SelectSingleNode(parentPath);
            XmlNodeList childList = this.ObjXmlDoc.SelectNodes(path);
            // The parent lookup only decides whether anything is deleted; each match is then
            // removed from its own parent, so every node the path selects is deleted.
            if (childList != null && parentnode != null && childList.Count > 0)
            {
                foreach (XmlNode childnode in childList)
                {
                    childnode.ParentNode.RemoveChild(childnode);
                }
            }

        }

        /// <summary>
        /// 插入子节点。
        /// </summary>
        /// <param name="parentNode">节点路径。</param>
        /// <param name="childNode">子节点名。</param>
        /// <param name="nodeContent">节点内容。</param>
        public void InsertChildNode(string parentNode, string childNode, string nodeContent)
        {
            // Always appends a new element, even when a child with the same name exists, so
            // repeated calls create duplicates.
            this.InsertNode(parentNode);
            XmlNode xnode = this.ObjXmlDoc.SelectSingleNode(parentNode);
            XmlElement xElement = this.ObjXmlDoc.CreateElement(childNode);
            xElement.InnerText = nodeContent;
            xnode.AppendChild(xElement);
        }

        /// <summary>
        /// 插入子节点集.
        /// </summary>
        /// <param name="parentNode">父节点路径。</param>
        /// <param name="childNode">子节点名称。</param>
        /// <param name="subNodeList">子节点的批量属性值。</param>
        /// <param name="asFirstNode">默认添加到子节点后，true则添加到第一个。</param>
        public void InsertChildNode(string parentNode, string childNode, Dictionary<string, string> subNodeList, bool asFirstNode = false)
        {
            this.InsertNode(parentNode);
            if (asFirstNode)
            {
                XmlNode xnode = this.ObjXmlDoc.SelectSingleNode(parentNode);
                if(xnode == null)
                {
                    return;
                }
                XmlElement xElement = this.ObjXmlDoc.CreateElement(childNode);
                // The new element goes before the first existing sibling with the same name, not
                // before the parent's first child overall; with parent <A/><Item/>, the new Item
                // lands between A and the old Item.
                XmlNodeList childList = this.ObjXmlDoc.SelectNodes(parentNode + "/" + childNode);
                
                //添加到第一个节点之前
                if (childList != null && childList.Count > 0)
                    xnode.InsertBefore(xElement, childList[0]);
                else
                    xnode.AppendChild(xElement);

                // Child elements are added after the new element is placed, one per key in
                // dictionary enumeration order, each holding its value as text.
                foreach (string key in subNodeList.Keys)
                {
                    XmlElement child = this.ObjXmlDoc.CreateElement(key);
                    child.InnerText = subNodeList[key];
                    xElement.AppendChild(child);
                }
            }
            else
            {
                XmlNode xnode = this.ObjXmlDoc.SelectSingleNode(parentNode);
                XmlElement xElement = this.ObjXmlDoc.CreateElement(childNode);
                xnode.AppendChild(xElement);
                foreach (string key in subNodeList.Keys)
                {
                    XmlElement child = this.ObjXmlDoc.CreateElement(key);
                    child.InnerText = subNodeList[key];
                    xElement.AppendChild(child);
                }
            }
        }

        /// <summary>
        /// Works on the passed document and node, not on ObjXmlDoc; parentNode must belong to xml,
        /// because the new element is created by xml.
        /// </summary>
        public void UpdateChildNode(XmlDocument xml, XmlNode parentNode, string xmlNodeName, string innerText)
        {
            XmlNode childNode = parentNode.SelectSingleNode(xmlNodeName);
            if (childNode == null)
            {
                childNode = parentNode.AppendChild(xml.CreateElement(xmlNodeName));
            }
            childNode.InnerText = innerText ?? string.Empty;
            // Replaces control characters other than tab, line feed and carriage return, which XML
            // 1.0 does not allow, with spaces and then trims; for example "\x01abc\x0B" ends as
            // "abc".
            childNode.InnerText = Regex.Replace((innerText ?? string.Empty), @"[\x00-\x08\x0B\x0C\x0E-\x1F]", " ").Trim();
        }

        /// <summary>
        /// 手动插入节点。节点路径需要完整。
        /// </summary>
        /// <param name="nodePath">节点路径。</param>
        public void InsertNode(string nodePath)
        {
            if (string.IsNullOrEmpty(nodePath))
                return;

            XmlNode xnode = null;
            xnode = this.ObjXmlDoc.SelectSingleNode(nodePath);
            if (xnode != null)
            {
                return;
            }
            // Building starts from the document element named Root, so paths are expected to begin
            // with Root.
            XmlNode lastNode = this.ObjXmlDoc.SelectSingleNode("Root");
            string curNodePath = string.Empty;
            // Each segment is checked as an absolute path and created only if missing. For
            // "Root/A/B" with only Root present, "/Root" is found, A is appended under Root, and B
            // is appended under A.
            string[] xnodepath = nodePath.Split('/');
            foreach (string n in xnodepath)
            {
                curNodePath = curNodePath + "/" + n;
                XmlNode nt = this.ObjXmlDoc.SelectSingleNode(curNodePath);
                if (nt != null)
                {
                    lastNode = nt;
                }
                else
                {
                    // Quotes are stripped only for the element name; curNodePath keeps them, so
                    // "Item[@id='1']" creates <Item id="1"> and the next lookup still matches it.
                    var newNode = this.NewXmlElement(n.Replace("'", ""));
                    if (newNode != null)
                    {
                        lastNode.AppendChild(newNode);
                        lastNode = newNode;
                    }
                }

            }

        }

        /// <summary>
        /// 获取xml内容。
        /// </summary>
        /// <returns></returns>
        public string GetXmlContent()
        {
            // Serializes the document in its current state, including every edit made since
            // loading.
            return this.ObjXmlDoc.OuterXml;
        }


        /// <summary>
        /// 获取xml的内部内容。
        /// </summary>
        /// <param name="nodePath">路径。</param>
        /// <returns></returns>
        public string GetInnerXmlContent(string nodePath)
        {
            XmlNode xnode = GetNode(nodePath);
            if (xnode == null)
            {
                return string.Empty;
            }
            // InnerXml excludes the node's own start and end tags; a missing node gives an empty
            // string.
            return xnode.InnerXml;

        }

        /// <summary>
        /// 新的xml element节点。
        /// </summary>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        private XmlElement NewXmlElement(string nodeName)
        {
            XmlElement element = null;
            // Turns a path segment with a predicate into an element with attributes, so that the
            // path later selects the element; attributes are read only from the text after the
            // first '['.
            if (nodeName.Contains('['))
            {
                string[] strNode = nodeName.Split('[');
                element = this.ObjXmlDoc.CreateElement(strNode[0]);
                // A segment such as "Item[" has nothing after the bracket and yields a bare
                // element.
                if (string.IsNullOrEmpty(strNode[1]))
                {
                    return element;
                }
                string[] atts = strNode[1].Split(']');
                foreach (string att in atts)
                {
                    if (!string.IsNullOrEmpty(att))
                    {
                        string[] attvalue = att.Split('=');
                        // Parts without exactly one '=' are skipped; a positional segment such as
                        // "Item[1]" therefore creates a plain Item element.
                        if (attvalue.Length == 2)
                        {
                            // Every '@' is removed from the name, so "@id=1" sets attribute id to
                            // "1".
                            element.SetAttribute(attvalue[0].Replace("@", ""), attvalue[1]);
                        }
                    }
                }
            }
            else
            {
                element = this.ObjXmlDoc.CreateElement(nodeName);

            }
            return element;

        }

        /// <summary>
        /// 生成数据表格。
        /// </summary>
        /// <param name="node">节点。</param>
        /// <param name="cols">表格列头格式。</param>
        /// <returns></returns>
        private static DataTable CreateDataTable(XmlNode node, IList<DataColumn> cols, bool isFirstTable)
        {
            bool hasDataRow = false;
            var table = new DataTable();

            //节点中有数据
            if (node != null && node.ChildNodes.Count > 0)
            {
                //首次查询
                var ds = new DataSet();
                var reader = new StringReader(node.OuterXml);
                // Auto mode infers tables from the node's element structure, and inferred columns
                // are strings.
                ds.ReadXml(reader, XmlReadMode.Auto);

                //读取成功
                if (ds != null && ds.Tables.Count > 0)
                {
                    //支持子查询，当前选择子查询中的第1个结果集
                    if (!isFirstTable && ds.Tables.Count > 1)
                        table = ds.Tables[1];
                    else
                        table = ds.Tables[0];

                    // Marks that the table came from the data, so cols below only fills gaps
                    // instead of defining the schema.
                    hasDataRow = true;
                }
            }

            //创建表格结构
            if (!hasDataRow)
            {
                //没有读取成功时使用cols创建表格
                foreach (DataColumn col in cols)
                {
                    // A fresh DataColumn is needed because one column instance cannot belong to
                    // two tables; only the name and type are copied.
                    table.Columns.Add(new DataColumn(col.ColumnName, col.DataType));
                }
            }
            else
            {
                //读取成功后使用cols检查表格中是否存在列，不存在则创建新列
                foreach (DataColumn col in cols)
                {
                    // Inferred columns are kept as they are, even if cols gives another type for
                    // the same name; only missing names are added.
                    if (!table.Columns.Contains(col.ColumnName))
                    {
                        table.Columns.Add(new DataColumn(col.ColumnName, col.DataType));
                    }
                }
            }

            return table;
        }
    }
}
