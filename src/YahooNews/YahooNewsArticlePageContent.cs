/*
 * Article parse result that holds the title, subtitle, an optional related photo, and an ordered
 * list that mixes text and picture paragraphs.
 */
using System;
using System.Collections.Generic;
using HtmlAgilityPack;
using GaltaDor;
using System.Xml.Serialization;

namespace YahooNews
{
    /// <summary>
    /// XmlInclude is required because ParagraphList is typed as List&lt;Object&gt;, so
    /// XmlSerializer must be told which element types it may contain.
    /// </summary>
    [XmlInclude(typeof(YahooNewsArticlePageContent.TextParagraph))]
    [XmlInclude(typeof(YahooNewsArticlePageContent.PictureParagraph))]
    public class YahooNewsArticlePageContent : WebPageContent
    {
        public class TextParagraph
        {
            public string text;
            public bool bold = false;
        }

        public class PictureParagraph
        {
            public string link;
            public string title;
        }

        public string Title;
        public string SubTitle;
        public PictureParagraph RelatedPhoto;
        public List<Object> ParagraphList;
    }
}
