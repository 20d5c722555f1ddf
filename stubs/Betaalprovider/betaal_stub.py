#!/usr/bin/env python3
# Stand-in for the payment-link provider (a billing service that isn't served here); BSccPaymentServiceProviders.PSPURL
# points at it. GET /v2/payments?id=<invoice line>&vestiging=<n> makes an open (unpaid) payment and answers its
# payment link as plain text; GET /betaal/<vestiging>-<id> answers that payment's status, always "open": nothing is
# ever paid here. A call without a numeric id or vestiging gives 400. Start: python3 betaal_stub.py [port]
# (8089 by default, on 127.0.0.1 only).
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import urlparse, parse_qs

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 8089
PAYMENTS = set()


class Handler(BaseHTTPRequestHandler):
    def answer(self, status, text):
        data = text.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        url = urlparse(self.path)
        if url.path.rstrip("/") == "/v2/payments":
            query = parse_qs(url.query)
            line, branch = query.get("id", [""])[0], query.get("vestiging", [""])[0]
            if not line.isdigit() or not branch.isdigit():
                return self.answer(400, "id en vestiging zijn verplicht")
            key = branch + "-" + line
            PAYMENTS.add(key)
            return self.answer(200, "http://127.0.0.1:%d/betaal/%s" % (PORT, key))
        if url.path.startswith("/betaal/") and url.path[8:] in PAYMENTS:
            return self.answer(200, "open")
        self.answer(404, "onbekende betaling")


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
