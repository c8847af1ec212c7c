#!/usr/bin/env python3
"""Stand-in for the licence server the program names (http://activation.example): it answers the
activation check (api/v1/imei/{id}/check) and the black-list check (api/v1/black_list/{id}/check),
and always refuses: no machine is activated (cnt 0) and none is black-listed (cnt 0)."""
import json
import re
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

ROUTES = {
    re.compile(r"^/api/v1/imei/[^/]+/check$"): "imei_cnt",
    re.compile(r"^/api/v1/black_list/[^/]+/check$"): "black_list",
}


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        path = self.path.split("?", 1)[0]
        for route, field in ROUTES.items():
            if route.match(path):
                body = json.dumps({"error": False, field: [{"cnt": 0}]}).encode()
                self.send_response(200)
                self.send_header("Content-Type", "application/json")
                self.send_header("Content-Length", str(len(body)))
                self.end_headers()
                self.wfile.write(body)
                return
        self.send_error(404)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 80
    HTTPServer(("127.0.0.1", port), Handler).serve_forever()
