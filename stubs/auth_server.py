"""Stand-in for the authentication server, which can't be had here.

Usage: python3 stubs/auth_server.py [port] [version]
Listens on 127.0.0.1 only (port 8000 unless given). A request whose action is "update" gets
result true and the given version (default empty: nothing newer). The real server decides
whether a chip may be programmed, a licence check; this stand-in refuses every chip.
"""
import json
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 8000
VERSION = sys.argv[2] if len(sys.argv) > 2 else ""


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        request = json.loads(self.rfile.read(int(self.headers.get("Content-Length", 0))))
        if request.get("action") == "update":
            answer = {"action": "update", "result": True, "version": VERSION}
        else:
            answer = {"result": False, "msgid": "unauthorized", "msg": "芯片未获授权"}
        body = json.dumps(answer, ensure_ascii=False).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


HTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
