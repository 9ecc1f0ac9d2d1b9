/*
 * Turns a fetched news article HTML page into structured content: a title, an optional source and
 * time subtitle, an optional related photo and an ordered list of text and picture paragraphs.
 * Parse finds the first div carrying the article-area attribute. It then uses the current site
 * config's tag names and attribute values to locate the title, related-media, citation and content
 * nodes beneath it. ParseNewsArticle walks the content node's children, turning div nodes into
 * picture paragraphs and p nodes into text paragraphs split at embedded images.
 * LoadWebPageContentFromStream reads back content stored as XML, and pages are decoded as UTF-8.
 */
using System;
using System.Windows;
using System.Windows.Resources;
using Microsoft.Phone.Controls;
using System.Xml.Serialization;
using System.Collections.Generic;
using HtmlAgilityPack;
using System.Text;
using GaltaDor;

namespace YahooNews
{
    public class YahooNewsArticleWebPage : WebPage
    {
        public YahooNewsArticleWebPage(string link)
            : base(link)
        {
        }

        /// <summary>
        /// Read on each access, so a change to CurrentSiteConfig applies to the next lookup during
        /// parsing.
        /// </summary>
        private YahooNewsSiteConfig siteConfig
        {
            get
            {
                return YahooNewsSiteConfigManager.CurrentSiteConfig;
            }
        }

        protected override Encoding GetEncodingForWebPage()
        {
            return Encoding.UTF8;
        }

        /// <summary>
        /// Returns a mixed list of TextParagraph and PictureParagraph objects in document order,
        /// which Parse stores as ParagraphList.
        /// </summary>
        private List<object> ParseNewsArticle(HtmlNode newsDetailPageArticleNode)
        {
            List<object> result = new List<object>();
            
            int divOrpNodeCount = 0;
            HtmlNode lastDivOrpNode = null;
            // Detects a single wrapper: if the content node has exactly one div or p child,
            // parsing descends into it. Example: children text, div, text give a count of 1, so
            // the div becomes the root. Children p, p stop at a count of 2, and the original node
            // stays.
            foreach (HtmlNode node in newsDetailPageArticleNode.ChildNodes)
            {
                if (node.Name == "div" || node.Name == "p")
                {
                    ++divOrpNodeCount;
                    if (divOrpNodeCount != 1)
                    {
                        // if more than one div or p node, stop search
                        break;
                    }
                    lastDivOrpNode = node;
                }
            }

            if (divOrpNodeCount == 1)
            {
                newsDetailPageArticleNode = lastDivOrpNode;
            }

            // Children that are neither div nor p, such as bare text or headings, are skipped.
            foreach (HtmlNode node in newsDetailPageArticleNode.ChildNodes)
            {
                if (node.Name == "div")
                {
                    // For a div only images are kept, taken from any depth, and its text is
                    // dropped. Unlike the p branch, gif images are kept here.
                    foreach (HtmlNode childNode in node.Descendants())
                    {
                        if (childNode.Name == "img")
                        {
                            LinkInfo linkInfo = WebParser.Instance.GetLinkInfoFromImgNode(childNode);
                            YahooNewsArticlePageContent.PictureParagraph picParagraph =
                                new YahooNewsArticlePageContent.PictureParagraph()
                                {
                                    link = linkInfo.Link,
                                    title = linkInfo.Text
                                };
                            result.Add(picParagraph);
                        }
                    }
                }
                else if (node.Name == "p")
                {
                    // Text pieces gather in the builder until an image or the end of the paragraph
                    // splits them off. So a p holding text, img, text yields text, picture, text.
                    StringBuilder paraTextBuilder = new StringBuilder(node.InnerText.Length);
                    bool bold = false;
                    int textNodeCount = 0;
                    // Descendants includes nested elements and their text nodes. The parent-name
                    // test below drops text inside script and style, while those elements
                    // themselves are neither img nor text and add nothing.
                    foreach (HtmlNode childNode in node.Descendants())
                    {
                        // discard the node that belongs to a <script> or <style> node
                        if (string.Compare(childNode.ParentNode.Name, "script", StringComparison.InvariantCultureIgnoreCase) != 0 &&
                            string.Compare(childNode.ParentNode.Name, "style", StringComparison.InvariantCultureIgnoreCase) != 0)
                        {
                            if (childNode.Name == "img")
                            {
                                string tempText = paraTextBuilder.ToString();
                                if (!string.IsNullOrEmpty(tempText))
                                {
                                    YahooNewsArticlePageContent.TextParagraph textParagraph =
                                        new YahooNewsArticlePageContent.TextParagraph()
                                        {
                                            text = tempText
                                        };
                                    result.Add(textParagraph);
                                    // Clearing the builder makes the text after the image start a
                                    // new paragraph.
                                    paraTextBuilder.Remove(0, paraTextBuilder.Length);
                                }

                                // The EndsWith test below is case-sensitive, so a link ending in
                                // .GIF is still kept.
                                LinkInfo linkInfo = WebParser.Instance.GetLinkInfoFromImgNode(childNode);
                                // the gif file is a icon or decoration picture, which has less information value than others, so don't download it
                                if (linkInfo.Link.EndsWith(".gif") == false)
                                {
                                    YahooNewsArticlePageContent.PictureParagraph picParagraph =
                                        new YahooNewsArticlePageContent.PictureParagraph()
                                        {
                                            link = linkInfo.Link,
                                            title = linkInfo.Text
                                        };
                                    result.Add(picParagraph);
                                }
                            }

                            // select only InnerText node
                            if (childNode.NodeType == HtmlNodeType.Text)
                            {
                                // Only CR, LF and tab are trimmed, so spaces at the ends survive
                                // and keep words apart when neighbouring text nodes are joined.
                                // Entities such as &amp; are decoded after trimming.
                                string part0 = childNode.InnerText;
                                // since there may be '\n' at the end of string, trim the char
                                part0 = part0.TrimStart(new char[] { '\r', '\n', '\t' });
                                part0 = HtmlEntity.DeEntitize(part0.TrimEnd(new char[] { '\r', '\n', '\t' }));
                                // Text nodes holding only line breaks or tabs become empty here
                                // and do not count as text pieces.
                                if (!string.IsNullOrEmpty(part0))
                                {
                                    paraTextBuilder.Append(part0);
                                    ++textNodeCount;
                                }
                            }

                            // this paragraph is bold only if there is a strong node and no other text outside the strong node
                            if (textNodeCount == 1 && string.Compare(childNode.ParentNode.Name, "strong", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                // This is checked right after a text piece is counted, so it fires
                                // when the first piece sits inside strong. Any later piece raises
                                // the count above 1, and the check after the loop then drops bold.
                                bold = true;
                            }
                        }
                    }

                    string text = paraTextBuilder.ToString();
                    if (!string.IsNullOrEmpty(text))
                    {
                        YahooNewsArticlePageContent.TextParagraph textParagraph =
                            new YahooNewsArticlePageContent.TextParagraph()
                            {
                                text = text
                            };
                        // Example: <p><strong>Update</strong></p> has one text piece and comes out
                        // bold, while <p><strong>A</strong> b</p> has two pieces and does not.
                        if (textNodeCount == 1)
                        {
                            if (bold)
                            {
                                textParagraph.bold = bold;
                            }
                        }
                        result.Add(textParagraph);
                    }
                }
            }
            
            return result;
        }

        /// <summary>
        /// Reads content saved earlier as XML. Deserialize throws if the stream does not hold this
        /// type.
        /// </summary>
        protected override WebPageContent LoadWebPageContentFromStream(System.IO.StreamReader sr)
        {
            XmlSerializer ser = new XmlSerializer(typeof(YahooNewsArticlePageContent));
            return ser.Deserialize(sr) as YahooNewsArticlePageContent;
        }

        /// <summary>
        /// Returns null unless both a title node and a content node are found. Only the first div
        /// matching the article-area attribute is searched, because the loop breaks after it.
        /// </summary>
        protected override WebPageContent Parse(HtmlDocument htmlDocument)
        {
            HtmlNode titleNode = null;
            HtmlNode relatedMediaNode = null;
            HtmlNode citeLinkNode = null;
            HtmlNode citeTimeNode = null;
            HtmlNode articleContentNode = null;
            foreach (HtmlNode node in htmlDocument.DocumentNode.Descendants("div"))
            {
                if (WebParser.Instance.NodeContainAttribute(node, 
                    siteConfig.ArticleAreaDivAttributeName, siteConfig.ArticleAreaDivAttributeValue))
                {
                    // Only direct children of the article area are checked, first for the title
                    // container and then for the body container. A child matching both is treated
                    // as the title container.
                    foreach (HtmlNode childNode in node.ChildNodes)
                    {
                        if (childNode.Name == siteConfig.ArticleTitleDivName && 
                            WebParser.Instance.NodeContainAttribute(childNode,
                            siteConfig.ArticleTitleDivAttributeName, siteConfig.ArticleTitleDivAttributeValue))
                        {
                            foreach (HtmlNode grandChildNode in childNode.ChildNodes)
                            {
                                if (grandChildNode.Name == siteConfig.ArticleTitleNodeName &&
                                    WebParser.Instance.NodeContainAttribute(grandChildNode,
                                    siteConfig.ArticleTitleNodeAttributeName, siteConfig.ArticleTitleNodeAttributeValue))
                                {
                                    // The first matching grandchild becomes the title, and later
                                    // ones are ignored.
                                    titleNode = grandChildNode;
                                    break;
                                }
                            }
                        }
                        else if (childNode.Name == siteConfig.ArticleBodyDivName &&
                            WebParser.Instance.NodeContainAttribute(childNode,
                            siteConfig.ArticleBodyDivAttributeName, siteConfig.ArticleBodyDivAttributeValue))
                        {
                            // Within the body, later matches overwrite earlier ones, so the last
                            // related-media, cite and content nodes found are the ones used.
                            foreach (HtmlNode grandChildNode in childNode.ChildNodes)
                            {
                                if (grandChildNode.Name == siteConfig.ArticleRelatedMediaDivName &&
                                    WebParser.Instance.NodeContainAttribute(grandChildNode,
                                    siteConfig.ArticleRelatedMediaDivAttributeName, siteConfig.ArticleRelatedMediaDivAttributeValue))
                                {
                                    relatedMediaNode = grandChildNode;
                                }
                                else if (grandChildNode.Name == siteConfig.ArticleCiteDivName &&
                                    WebParser.Instance.NodeContainAttribute(grandChildNode,
                                    siteConfig.ArticleCiteDivAttributeName, siteConfig.ArticleCiteDivAttributeValue))
                                {
                                    // The config paths are appended to the cite node's own XPath,
                                    // so each works as a path relative to that node.
                                    citeLinkNode = WebParser.Instance.SelectNode(grandChildNode, 
                                        grandChildNode.XPath + siteConfig.ArticleCiteRelativePath);
                                    citeTimeNode = WebParser.Instance.SelectNode(grandChildNode, 
                                        grandChildNode.XPath + siteConfig.ArticleCiteTimeRelativePath);
                                }
                                else if (grandChildNode.Name == siteConfig.ArticleContentDivName &&
                                    WebParser.Instance.NodeContainAttribute(grandChildNode,
                                    siteConfig.ArticleContentDivAttributeName, siteConfig.ArticleContentDivAttributeValue))
                                {
                                    articleContentNode = grandChildNode;
                                }
                            }
                        }
                    }
                    break;
                }
            }

            if (titleNode != null && articleContentNode != null)
            {
                YahooNewsArticlePageContent target = new YahooNewsArticlePageContent();
                target.Title = WebParser.Instance.GetNodeInnerTextFromNode(titleNode);
                // The subtitle is "source - time" when both are found. Otherwise it uses whichever
                // one exists, or stays unset.
                if (citeLinkNode != null && citeTimeNode != null)
                {
                    target.SubTitle
                        = WebParser.Instance.GetNodeInnerTextFromNode(citeLinkNode)
                            + " - " + WebParser.Instance.GetNodeInnerTextFromNode(citeTimeNode);
                }
                else if (citeLinkNode != null)
                {
                    target.SubTitle
                        = WebParser.Instance.GetNodeInnerTextFromNode(citeLinkNode);
                }
                else if (citeTimeNode != null)
                {
                    target.SubTitle
                        = WebParser.Instance.GetNodeInnerTextFromNode(citeTimeNode);
                }
                // relatedMediaNode不一定存在
                if (relatedMediaNode != null)
                {
                    // Descendants includes nested divs, so each div is tried in document order
                    // until one yields an image link.
                    foreach (HtmlNode node in relatedMediaNode.Descendants("div"))
                    {
                        string link = null;
                        string subTitle = null;
                        foreach (HtmlNode childNode in node.ChildNodes)
                        {
                            // Children after the first nested div are not examined, so an a or
                            // cite placed after it is missed.
                            if (childNode.Name == "div")
                            {
                                // only select the first div section
                                break;
                            }
                            else if (childNode.Name == "a")
                            {
                                foreach (HtmlNode grandChildNode in childNode.Descendants("img"))
                                {
                                    foreach (HtmlAttribute attr in grandChildNode.Attributes)
                                    {
                                        if (attr.Name == "src")
                                        {
                                            // link contains a long long string, but we only need the part before '?'
                                            int pos = attr.Value.IndexOf('?');
                                            // Example: src "a.jpg?w=300" gives "a.jpg", and a src
                                            // with no '?' is kept whole.
                                            if (pos == -1)
                                            {
                                                link = attr.Value;
                                            }
                                            else
                                            {
                                                link = attr.Value.Substring(0, pos);
                                            }
                                            break;
                                        }
                                    }
                                    break; // only select the first img node
                                }
                            }
                            else if (childNode.Name == "cite")
                            {
                                subTitle = WebParser.Instance.GetNodeInnerTextFromNode(childNode);
                            }
                        }

                        // only select the first img node
                        if (link != null)
                        {
                            // The first div that yields a link sets RelatedPhoto and ends the
                            // search. Its caption is the cite text found before the first nested
                            // div, which may be null.
                            target.RelatedPhoto = new YahooNewsArticlePageContent.PictureParagraph();
                            target.RelatedPhoto.link = link;
                            target.RelatedPhoto.title = subTitle;
                            break;
                        }
                    }
                }
                // Paragraphs are parsed last, once the title and content nodes are known to exist.
                target.ParagraphList = ParseNewsArticle(articleContentNode);
                return target;
            }
            return null;
        }
    }
}
