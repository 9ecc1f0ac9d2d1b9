#!/usr/bin/env python3
"""Stand-in for the news site that the console program scrapes: its RSS feeds, its front page with
the consent form, its article pages and the two comment APIs (message list and user history).

It plays the site from a JSON data file, read again on every request, so that an edit shows at the
next request. Python 3 standard library only.

    python3 newssite.py PORT DATA.json

Data: {"consent" (optional, default true: the front page shows the consent form, as in the EU),
"articles": [{"id", "feeds": ["", "mostviewed", "politics", "coronavirus"], "title",
"description", "published": "yyyy-MM-ddTHH:mm:ss" (or "pubDate": the RSS text as it is), "link"
(optional, another host), "context", "noContext" (optional: the page lacks the context element),
"total" (optional comment total, default the number of comments), "comments": [{"id" (optional),
"author", "text", "votes": [up, down, abuse, replies]}]}]}
"""
import json
import sys
from datetime import datetime, timezone
from html import escape
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote
from xml.sax.saxutils import escape as xml_escape

PORT = int(sys.argv[1])
DATA = sys.argv[2]
SITE = "http://127.0.0.1:%d" % PORT

CONSENT = """<!DOCTYPE html><html><head><title>Consent</title></head><body>
<div id="consent-page"><div><div><div><div>Before you continue</div><div></div>
<div><div><form method="post" action="/"><button type="submit" name="agree" value="agree">Agree and continue</button>
<button type="submit" name="agree" value="manage">Manage settings</button></form></div></div>
</div></div></div></div></body></html>"""

FRONT = "<!DOCTYPE html><html><head><title>News</title></head><body><h1>News</h1></body></html>"


def load():
    with open(DATA, encoding="utf-8") as f:
        return json.load(f)


def published(article):
    return datetime.strptime(article["published"], "%Y-%m-%dT%H:%M:%S").replace(tzinfo=timezone.utc)


def link(article):
    return article.get("link") or "%s/%s.html" % (SITE, article["id"])


def author(guid):
    return {"guid": guid, "userType": "USER", "nickname": guid.capitalize(),
            "image": {"url": "%s/images/%s.png" % (SITE, guid), "height": 64, "width": 64},
            "userCategory": "DEFAULT"}


def message(article, position, comment):
    """The comment at 1-based position, in the shape of the message list API."""
    created = int(published(article).timestamp()) + 60 * position
    up, down, abuse, replies = comment["votes"]
    return {"contextId": article["context"], "messageId": comment.get("id") or "%s-%d" % (article["context"], position),
            "namespace": "yahoo_content",
            "meta": {"type": "text", "author": author(comment["author"]), "createdAt": created, "updatedAt": created,
                     "contextInfo": {"url": link(article), "displayText": article["title"]},
                     "scoreAlgo": "popular", "visibility": "PUBLIC", "locale": {"region": "US", "lang": "en-US"},
                     "mentions": [], "messageEntity": "MESSAGE"},
            "details": {"userText": comment["text"]}, "tags": [], "userLabels": [],
            "reactionStats": {"upVoteCount": up, "downVoteCount": down, "abuseVoteCount": abuse, "replyCount": replies},
            "lastActivity": {"activityAt": created + 30 * replies, "activityAuthor": author(comment["author"])},
            "index": "v=1:s=popular:sl=000000:off=%d" % (position - 1)}


def rss(articles, feed):
    items = []
    for a in articles:
        if feed not in a.get("feeds", []):
            continue
        date = a.get("pubDate") or published(a).strftime("%a, %d %b %Y %H:%M:%S +0000")
        items.append("<item><title>%s</title><link>%s</link><description>%s</description><guid isPermaLink=\"false\">%s</guid>"
                     "<source url=\"%s\">News</source><pubDate>%s</pubDate></item>"
                     % (xml_escape(a["title"]), xml_escape(link(a)), xml_escape(a["description"]),
                        xml_escape(a["id"]), SITE, xml_escape(date)))
    return ('<?xml version="1.0" encoding="UTF-8"?><rss version="2.0"><channel><title>News</title><link>%s</link>'
            "<description>News feed</description>%s</channel></rss>" % (SITE, "".join(items)))


def article_page(a):
    content = "" if a.get("noContext") else '<div id="Col1-0-ContentCanvas"><article data-uuid="%s"><p>%s</p></article></div>' % (
        escape(a["context"]), escape(a["description"]))
    return ('<!DOCTYPE html><html><head><title>%s</title><meta name="description" content="%s"></head><body>'
            '<time datetime="%s">%s</time>%s</body></html>'
            % (escape(a["title"]), escape(a["description"]), published(a).strftime("%Y-%m-%dT%H:%M:%S.000Z"),
               published(a).strftime("%B %d, %Y"), content))


def parameters(path):
    """The ;name=value parameters of an API path."""
    return dict(p.split("=", 1) for p in path.split("?")[0].split(";")[1:] if "=" in p)


def message_list(articles, params):
    article = next((a for a in articles if a.get("context") == params.get("context")), None)
    if article is None:
        return {"total": {"count": 0}, "canvassMessages": []}
    comments = article.get("comments", [])
    count = int(params.get("count", "20"))
    index = unquote(params.get("index", "null"))
    # off=k names the last comment already given (0-based), so the page starts after it.
    start = 0 if index == "null" else int(index.rsplit("off=", 1)[1]) + 1
    page = [message(article, p + 1, comments[p]) for p in range(start, min(start + count, len(comments)))]
    return {"total": {"count": article.get("total", len(comments))}, "canvassMessages": page}


def user_history(articles, params):
    user = params.get("userId")
    count = sum(1 for a in articles for c in a.get("comments", []) if c["author"] == user)
    return {"data": {"total": {"count": count}}}


class Handler(BaseHTTPRequestHandler):
    def send(self, status, body, content_type="text/html; charset=utf-8"):
        data = body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        data = load()
        articles = data["articles"]
        path = self.path
        if path.startswith("/_td/api/resource/canvass.getMessageListForContext_ns;"):
            return self.send(200, json.dumps(message_list(articles, parameters(path))), "application/json")
        if path.startswith("/_td/api/resource/canvass.getUserMessageHistory;"):
            return self.send(200, json.dumps(user_history(articles, parameters(path))), "application/json")
        if path.startswith("/rss/"):
            return self.send(200, rss(articles, path[len("/rss/"):].strip("/")), "application/rss+xml; charset=utf-8")
        if path == "/" or path.startswith("/?"):
            return self.send(200, CONSENT if data.get("consent", True) else FRONT)
        for a in articles:
            if path == "/%s.html" % a["id"] and not a.get("link"):
                return self.send(200, article_page(a))
        self.send(404, "<html><body>Not found</body></html>")

    def do_POST(self):
        # The consent form: agreeing comes back to the front page.
        self.rfile.read(int(self.headers.get("Content-Length") or 0))
        self.send_response(303)
        self.send_header("Location", "/")
        self.send_header("Content-Length", "0")
        self.end_headers()

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
