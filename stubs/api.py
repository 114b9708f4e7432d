# Stand-in for the web API that Form1 calls. A POST to .../api/practiseTypeData with
# {"passage_id": ...} answers {"data": {"id": ..., "name": ...}}, the passage's practise type
# from passages.json; an unknown passage or any other path gets 404.
import json, os
from http.server import BaseHTTPRequestHandler, HTTPServer

with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "passages.json")) as f:
    passages = json.load(f)


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        try:
            passage = passages.get(str(json.loads(body)["passage_id"]))
        except (ValueError, KeyError, TypeError):
            passage = None
        if passage is None or not self.path.endswith("/api/practiseTypeData"):
            self.send_error(404)
            return
        out = json.dumps({"data": passage}).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(out)))
        self.end_headers()
        self.wfile.write(out)


HTTPServer(("localhost", 80), Handler).serve_forever()
