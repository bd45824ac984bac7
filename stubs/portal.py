# Stand-in for the game portal's login page (login.aspx): the launcher reaches it through http_proxy.
# A POST with zoneid and username in its URL and a pwd in its form body alone gets a new random key; all else gets 403.
import http.server
import secrets
import sys
import urllib.parse


class Portal(http.server.BaseHTTPRequestHandler):
    def do_POST(self):
        url = urllib.parse.urlsplit(self.path)
        query = urllib.parse.parse_qs(url.query)
        length = int(self.headers.get("Content-Length") or 0)
        form = urllib.parse.parse_qs(self.rfile.read(length).decode())
        if url.path == "/login.aspx" and "zoneid" in query and "username" in query and "pwd" not in query and "pwd" in form:
            self.answer(200, secrets.token_hex(16).encode())
        else:
            self.answer(403, b"")

    def do_GET(self):
        self.answer(403, b"")

    def answer(self, status, body):
        self.send_response(status)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


http.server.HTTPServer(("127.0.0.1", int(sys.argv[1])), Portal).serve_forever()
