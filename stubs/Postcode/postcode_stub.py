#!/usr/bin/env python3
# Stand-in for the postcode web service (outside service that isn't served here).
# GET /postcode?postcode=1234AB[&huisnummer=N] with HTTP Basic credentials (customer number and
# password, both must be given) answers {"straatnaam": ..., "plaatsnaam": ...} from its own small
# data file postcodes.csv beside this script (postcode;straatnaam;plaatsnaam). An unknown postcode
# gives 404 {"fout": "..."}; no credentials give 401. Start: python3 postcode_stub.py [port]
# (8092 by default, on 127.0.0.1 only). The client's URL is PostcodeAPI.PostCodeFuncties.pubApiUrl.
import base64
import csv
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import urlparse, parse_qs

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 8092
DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "postcodes.csv")


def load():
    table = {}
    with open(DATA, encoding="utf-8") as f:
        for row in csv.reader(f, delimiter=";"):
            if len(row) >= 3 and not row[0].startswith("#"):
                table[row[0].replace(" ", "").upper()] = (row[1], row[2])
    return table


POSTCODES = load()


class Handler(BaseHTTPRequestHandler):
    def answer(self, status, body):
        data = json.dumps(body).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        url = urlparse(self.path)
        if url.path.rstrip("/") != "/postcode":
            return self.answer(404, {"fout": "Onbekend adres"})
        auth = self.headers.get("Authorization", "")
        try:
            klant, _, wachtwoord = base64.b64decode(auth[6:]).decode("utf-8").partition(":") if auth.startswith("Basic ") else ("", "", "")
        except ValueError:
            klant, wachtwoord = "", ""
        if not klant or not wachtwoord:
            return self.answer(401, {"fout": "Klantnummer en wachtwoord zijn verplicht"})
        postcode = parse_qs(url.query).get("postcode", [""])[0].replace(" ", "").upper()
        gevonden = POSTCODES.get(postcode)
        if gevonden is None:
            return self.answer(404, {"fout": "Postcode " + postcode + " niet gevonden"})
        self.answer(200, {"postcode": postcode, "straatnaam": gevonden[0], "plaatsnaam": gevonden[1]})


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
