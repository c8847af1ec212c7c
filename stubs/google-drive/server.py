#!/usr/bin/env python3
"""Stand-in for the Google Drive v3 API on 127.0.0.1, for the calls the program's Google_drive makes:
about, files.list (children of a folder, or folders whose name contains a text, leaving out what is in
the trash, in pages), files.create (a folder, or a file by resumable upload), files.update (such as
moving a file to the trash) and files.get with alt=media. Files are kept in a folder: one blob per
file and index.json with their metadata. The account is the one given on the command line."""
import datetime
import gzip
import json
import os
import re
import sys
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 8085
STORE = sys.argv[2] if len(sys.argv) > 2 else "/tmp/drive-store"
ACCOUNT = sys.argv[3] if len(sys.argv) > 3 else "user@drive.example"
INDEX = os.path.join(STORE, "index.json")
sessions = {}


def load():
    if not os.path.exists(INDEX):
        return {}
    with open(INDEX, encoding="utf-8") as f:
        return json.load(f)


def save(files):
    with open(INDEX, "w", encoding="utf-8") as f:
        json.dump(files, f, ensure_ascii=False)


def now():
    return datetime.datetime.utcnow().strftime("%Y-%m-%dT%H:%M:%S.000Z")


def matches(entry, q):
    """The query forms the program sends: "'ID' in parents", "mimeType='...' and name contains '...'"
    and "trashed=false"."""
    for clause in re.split(r"\s+and\s+", q or ""):
        m = re.fullmatch(r"'([^']*)' in parents", clause.strip())
        if m and m.group(1) not in entry.get("parents", []):
            return False
        m = re.fullmatch(r"mimeType\s*=\s*'([^']*)'", clause.strip())
        if m and entry.get("mimeType") != m.group(1):
            return False
        m = re.fullmatch(r"name contains '([^']*)'", clause.strip())
        if m and m.group(1) not in entry.get("name", ""):
            return False
        if re.fullmatch(r"trashed\s*=\s*false", clause.strip()) and entry.get("trashed"):
            return False
    return True


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def reply(self, status, body=b"", headers=None, content_type="application/json; charset=UTF-8"):
        if isinstance(body, (dict, list)):
            body = json.dumps(body, ensure_ascii=False).encode("utf-8")
        self.send_response(status)
        for k, v in (headers or {}).items():
            self.send_header(k, v)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def body(self):
        length = int(self.headers.get("Content-Length") or 0)
        data = self.rfile.read(length) if length else b""
        return gzip.decompress(data) if self.headers.get("Content-Encoding") == "gzip" else data

    def authorized(self):
        if not self.headers.get("Authorization", "").startswith("Bearer "):
            self.reply(401, {"error": {"code": 401, "message": "Login Required"}})
            return False
        return True

    def do_GET(self):
        url = urlparse(self.path)
        query = {k: v[0] for k, v in parse_qs(url.query).items()}
        if not self.authorized():
            return
        if url.path == "/drive/v3/about":
            return self.reply(200, {"user": {"emailAddress": ACCOUNT, "displayName": ACCOUNT.split("@")[0], "permissionId": "1"}})
        if url.path == "/drive/v3/files":
            files = [dict(e, id=i) for i, e in load().items() if matches(e, query.get("q"))]
            listed = [{k: v for k, v in f.items() if k in ("id", "name", "mimeType", "modifiedTime", "size")} for f in files]
            start, size = int(query.get("pageToken", 0)), int(query.get("pageSize", 100))
            page = {"files": listed[start:start + size]}
            if start + size < len(listed):
                page["nextPageToken"] = str(start + size)
            return self.reply(200, page)
        m = re.fullmatch(r"/drive/v3/files/([^/]+)", url.path)
        if m and query.get("alt") == "media":
            path = os.path.join(STORE, m.group(1))
            if not os.path.exists(path):
                return self.reply(404, {"error": {"code": 404, "message": "File not found"}})
            data = open(path, "rb").read()
            rng = re.fullmatch(r"bytes=(\d+)-(\d*)", self.headers.get("Range", ""))
            if rng:
                start = int(rng.group(1))
                end = min(int(rng.group(2) or len(data) - 1), len(data) - 1)
                part = data[start:end + 1]
                return self.reply(206, part, {"Content-Range": "bytes %d-%d/%d" % (start, start + len(part) - 1, len(data))}, "application/octet-stream")
            return self.reply(200, data, content_type="application/octet-stream")
        self.reply(404, {"error": {"code": 404, "message": "Not found"}})

    def do_POST(self):
        url = urlparse(self.path)
        query = {k: v[0] for k, v in parse_qs(url.query).items()}
        if not self.authorized():
            return
        meta = json.loads(self.body() or b"{}")
        if url.path == "/drive/v3/files":
            files = load()
            file_id = uuid.uuid4().hex
            files[file_id] = {"name": meta.get("name", ""), "mimeType": meta.get("mimeType", ""), "parents": meta.get("parents", []), "modifiedTime": now()}
            save(files)
            return self.reply(200, {"id": file_id})
        if url.path == "/upload/drive/v3/files" and query.get("uploadType") == "resumable":
            session = uuid.uuid4().hex
            sessions[session] = {"meta": meta, "data": b""}
            location = "http://127.0.0.1:%d/upload/drive/v3/files?uploadType=resumable&upload_id=%s" % (PORT, session)
            return self.reply(200, b"", {"Location": location})
        self.reply(404, {"error": {"code": 404, "message": "Not found"}})

    def do_PATCH(self):
        url = urlparse(self.path)
        if not self.authorized():
            return
        m = re.fullmatch(r"/drive/v3/files/([^/]+)", url.path)
        files = load()
        if not m or m.group(1) not in files:
            return self.reply(404, {"error": {"code": 404, "message": "File not found"}})
        files[m.group(1)].update({k: v for k, v in json.loads(self.body() or b"{}").items() if k in ("name", "trashed")})
        save(files)
        self.reply(200, {"id": m.group(1), "name": files[m.group(1)]["name"]})

    def do_PUT(self):
        url = urlparse(self.path)
        query = {k: v[0] for k, v in parse_qs(url.query).items()}
        session = sessions.get(query.get("upload_id"))
        if url.path != "/upload/drive/v3/files" or session is None:
            return self.reply(404, {"error": {"code": 404, "message": "Upload session not found"}})
        session["data"] += self.body()
        total = re.search(r"/(\d+|\*)$", self.headers.get("Content-Range", ""))
        if total and total.group(1) != "*" and len(session["data"]) < int(total.group(1)):
            return self.reply(308, b"", {"Range": "bytes=0-%d" % (len(session["data"]) - 1)})
        files = load()
        file_id = uuid.uuid4().hex
        meta = session["meta"]
        with open(os.path.join(STORE, file_id), "wb") as f:
            f.write(session["data"])
        files[file_id] = {"name": meta.get("name", ""), "mimeType": meta.get("mimeType", ""), "parents": meta.get("parents", []),
                          "modifiedTime": now(), "size": str(len(session["data"]))}
        save(files)
        del sessions[query["upload_id"]]
        self.reply(200, {"id": file_id})

    def log_message(self, fmt, *args):
        sys.stderr.write("%s %s\n" % (self.command, self.path))


if __name__ == "__main__":
    os.makedirs(STORE, exist_ok=True)
    ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
