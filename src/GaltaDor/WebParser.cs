/*
 * Pulls links and text out of pages parsed with HtmlAgilityPack, through one shared WebParser
 * instance. Returned text is first trimmed of line breaks, tabs, spaces and full-width spaces and
 * only then has HTML entities decoded, so an entity such as &nbsp; survives the trim as a
 * character. The node lookups compare the XPath strings the library computes for each node instead
 * of evaluating an XPath query.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.ServiceModel.Syndication;


using HtmlAgilityPack;

namespace GaltaDor
{
    public class LinkInfo
    {
        public string Text;
        public string Link;
    }

    class WebParser
    {
        private static WebParser instance = new WebParser();
        
        public static WebParser Instance
        {
            get
            {
                return instance;
            }
        }
        private char[] blanks = new char[] { '\r', '\n', '\t', ' ', '　' };
        public string DeEntitizeTrim(string text)
        {
            return HtmlEntity.DeEntitize(text.Trim(blanks));
        }
        public string DeEntitizeTrimEnd(string text)
        {
            return HtmlEntity.DeEntitize(text.TrimEnd(blanks));
        }
        public List<LinkInfo> GetLinkInfosUnderNode(HtmlNode rootNode)
        {
            // The capacity is only a starting size; Descendants also yields anchors nested below
            // the direct children, and anchors without href are skipped.
            List<LinkInfo> linkList = new List<LinkInfo>(rootNode.ChildNodes.Count);
            foreach (var aNode in rootNode.Descendants("a"))
            {
                LinkInfo link = GetLinkInfoFromHyperlinkNode(aNode);
                if (link != null)
                {
                    linkList.Add(link);
                }
            }

            return linkList;
        }

        /// <summary>
        /// Returns null for a non-element node or one without an href attribute, which is matched
        /// case-insensitively; the first href wins, and Text is the node's inner text with nested
        /// tags dropped.
        /// </summary>
        public LinkInfo GetLinkInfoFromHyperlinkNode(HtmlNode node)
        {
            LinkInfo link = null;
            if (node.NodeType != HtmlNodeType.Element)
            {
                return link;
            }

            foreach (var attribute in node.Attributes)
            {
                if (string.Compare(attribute.Name, "href", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    link = new LinkInfo();
                    link.Link = attribute.Value;
                    break;
                }
            }

            if (link != null)
            {
                link.Text = HtmlEntity.DeEntitize(node.InnerText.Trim(blanks));
            }
  
            return link;

        }
            /// <summary>
            /// Unlike the hyperlink helper, Link comes from src and Text from title, and Text stays
            /// null when there is no title; a repeated src keeps the last value, and a missing or
            /// empty src gives null.
            /// </summary>
            public LinkInfo GetLinkInfoFromImgNode(HtmlNode node)
        {
            LinkInfo link = new LinkInfo();

            foreach (var attribute in node.Attributes)
            {
                if (string.Compare(attribute.Name, "src", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    link.Link = attribute.Value;
                }
                else if (string.Compare(attribute.Name, "title", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    link.Text = HtmlEntity.DeEntitize(attribute.Value.Trim(blanks));
                }
            }

            if (string.IsNullOrEmpty(link.Link))
            {
                return null;
            }

            return link;
        }

        /// <summary>
        /// Looks up only the document's div nodes, keyed by their XPath, so a path that is not a
        /// div's gives null.
        /// </summary>
        public HtmlNode SelectDivNode(HtmlDocument htmlDocument, string xpath)
        {
            // The dictionary is rebuilt on every call from all divs in the document.
            Dictionary<string, HtmlNode> divNodesDictionary = htmlDocument.DocumentNode.Descendants("div").ToDictionary(node => node.XPath);
            if (divNodesDictionary.ContainsKey(xpath))
            {
                return divNodesDictionary[xpath];
            }

            return null;
        }

        /// <summary>
        /// Walks depth first and returns the first node whose XPath equals the target. A node whose
        /// path is not a textual prefix of the target is pruned, except a parentless root, so a
        /// search from the document node always descends; for target /html/body/div[2] the walk
        /// skips /html/head but enters /html/body.
        /// </summary>
        public HtmlNode SelectNode(HtmlNode rootNode, string xpath)
        {
            if (rootNode.XPath == xpath)
            {
                return rootNode;
            }

            // no way to get it
            if (xpath.StartsWith(rootNode.XPath) == false && rootNode.ParentNode != null)
            {
                return null;
            }

            foreach (var childNode in rootNode.ChildNodes)
            {
                HtmlNode node = SelectNode(childNode, xpath);
                if (node != null)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// A null node gives null instead of throwing, so GetNodeInnerTextFromXPath returns null
        /// when the path is not found.
        /// </summary>
        public string GetNodeInnerTextFromNode(HtmlNode node)
        {
            if (node != null)
            {
                return HtmlEntity.DeEntitize(node.InnerText.Trim(blanks));
            }

            return null;
        }

        public string GetNodeInnerTextFromXPath(HtmlNode rootNode, string xpath)
        {
            HtmlNode node = SelectNode(rootNode, xpath);

            return GetNodeInnerTextFromNode(node);
        }

        /// <summary>
        /// Name and value must match exactly and case-sensitively, unlike the href and src lookups;
        /// a class attribute holding several classes matches only its full string.
        /// </summary>
        public bool NodeContainAttribute(HtmlNode node, string name, string value)
        {
            foreach (var attribute in node.Attributes)
            {
                if (attribute.Name == name && attribute.Value == value)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
