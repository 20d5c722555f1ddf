#!/usr/bin/env python3
# Stand-in for the SMTP2GO e-mail web API (outside service that isn't served here).
# Answers POST /v3/email/send like the API's send call: it checks the JSON, appends the call
# to a JSON-lines file (default smtp2go_calls.jsonl beside this script) and logs it; it
# delivers nothing. Start: python3 smtp2go_stub.py [port] [logfile]   (port 8091 by default,
# listening on 127.0.0.1 only). The client's URL is ScriptaUtil.clSMTP2GO.pubApiUrl.
import json
import os
import sys
import uuid
from http.server import BaseHTTPRequestHandler, HTTPServer

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 8091
LOGFILE = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), "smtp2go_calls.jsonl")


class Handler(BaseHTTPRequestHandler):
    def answer(self, status, body):
        data = json.dumps(body).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_POST(self):
        request_id = str(uuid.uuid4())
        if self.path.rstrip("/") != "/v3/email/send":
            return self.answer(404, {"request_id": request_id, "data": {"error": "Unknown endpoint"}})
        length = int(self.headers.get("Content-Length", 0))
        try:
            call = json.loads(self.rfile.read(length).decode("utf-8"))
        except ValueError:
            return self.answer(400, {"request_id": request_id, "data": {"error": "Invalid JSON"}})
        to = call.get("to") or []
        missing = [k for k in ("sender", "subject") if not call.get(k)]
        if not to:
            missing.append("to")
        if not (call.get("html_body") or call.get("text_body")):
            missing.append("html_body/text_body")
        if missing:
            return self.answer(400, {"request_id": request_id,
                                     "data": {"error": "Missing fields: " + ", ".join(missing),
                                              "succeeded": 0, "failed": len(to)}})
        email_id = uuid.uuid4().hex
        stored = dict(call)
        stored.pop("api_key", None)
        stored["email_id"] = email_id
        with open(LOGFILE, "a", encoding="utf-8") as f:
            f.write(json.dumps(stored, ensure_ascii=False) + "\n")
        sys.stderr.write("smtp2go stand-in: %s -> %s: %s\n" % (call.get("sender"), ", ".join(to), call.get("subject")))
        self.answer(200, {"request_id": request_id,
                          "data": {"succeeded": len(to), "failed": 0, "failures": [], "email_id": email_id}})


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
