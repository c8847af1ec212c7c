#!/usr/bin/env python3
"""Stand-in for the online sync server, on 127.0.0.1 over HTTP with JSON. Per account (the parent
user p_un) it keeps the users (un, p_un, status, fcm, ts, block, email, max_dev) and the change
documents in the order they came; a device asks for the documents after the last one it saw.
Everything is kept in one JSON file."""
import datetime
import json
import os
import re
import sys
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, unquote, urlparse

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 8086
STORE = sys.argv[2] if len(sys.argv) > 2 else "/tmp/sync-store.json"
FIELDS = ("un", "p_un", "status", "fcm", "ts", "block", "email", "max_dev")
lock = threading.Lock()


def load():
    if not os.path.exists(STORE):
        return {"users": {}, "docs": {}}
    with open(STORE, encoding="utf-8") as f:
        return json.load(f)


def save(data):
    with open(STORE, "w", encoding="utf-8") as f:
        json.dump(data, f, ensure_ascii=False)


def now():
    return datetime.datetime.utcnow().strftime("%Y-%m-%dT%H:%M:%SZ")


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def reply(self, status, body):
        data = json.dumps(body, ensure_ascii=False).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "application/json; charset=UTF-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def body(self):
        length = int(self.headers.get("Content-Length") or 0)
        return json.loads(self.rfile.read(length) or b"{}") if length else {}

    def do_GET(self):
        url = urlparse(self.path)
        query = {k: v[0] for k, v in parse_qs(url.query).items()}
        with lock:
            data = load()
            m = re.fullmatch(r"/users/([^/]+)", url.path)
            if m:
                user = data["users"].get(unquote(m.group(1)))
                return self.reply(200, user) if user else self.reply(404, {"error": "no such user"})
            m = re.fullmatch(r"/accounts/([^/]+)/users", url.path)
            if m:
                account = unquote(m.group(1))
                return self.reply(200, [u for u in data["users"].values() if u["p_un"] == account])
            m = re.fullmatch(r"/accounts/([^/]+)/docs", url.path)
            if m:
                docs = data["docs"].get(unquote(m.group(1)), [])
                after = int(query.get("after", "0"))
                return self.reply(200, {"count": len(docs), "last_ts": docs[-1]["ts"] if docs else "",
                                        "docs": [d for d in docs if d["id"] > after]})
        self.reply(404, {"error": "not found"})

    def do_POST(self):
        url = urlparse(self.path)
        body = self.body()
        with lock:
            data = load()
            if url.path == "/users":
                user = {k: body.get(k) for k in FIELDS}
                if not user["un"] or not user["p_un"]:
                    return self.reply(400, {"error": "un and p_un are needed"})
                if user["un"] in data["users"]:
                    return self.reply(409, {"error": "user exists"})
                if user["un"] != user["p_un"]:
                    parent = data["users"].get(user["p_un"])
                    if parent is None or parent["p_un"] != parent["un"]:
                        return self.reply(403, {"error": "not a parent account"})
                    count = len([u for u in data["users"].values() if u["p_un"] == parent["un"]])
                    if count >= int(parent.get("max_dev") or 0):
                        return self.reply(403, {"error": "max_dev reached"})
                data["users"][user["un"]] = user
                save(data)
                return self.reply(200, user)
            m = re.fullmatch(r"/accounts/([^/]+)/docs", url.path)
            if m:
                account = unquote(m.group(1))
                docs = data["docs"].setdefault(account, [])
                doc = dict(body, id=(docs[-1]["id"] + 1 if docs else 1), ts=now())
                docs.append(doc)
                save(data)
                return self.reply(200, {"id": doc["id"], "ts": doc["ts"], "count": len(docs)})
        self.reply(404, {"error": "not found"})

    def log_message(self, fmt, *args):
        sys.stderr.write("%s %s\n" % (self.command, self.path))


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
