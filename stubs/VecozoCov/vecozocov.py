#!/usr/bin/env python3
# Stand-in for the insurer's COV service (VZ801/802, operation Controleer) that can't be had.
# A small SOAP service on 127.0.0.1 that answers Controleer from its own data file of insured
# persons (verzekerden.json beside this script, read on every request), looked up by BSN or by
# postcode + house number (+ addition) + birth date; the policies returned are those in force on
# the peildatum. Unknown persons are answered "not found".
#   python3 vecozocov.py [--host 127.0.0.1] [--port 8801] [--data verzekerden.json]
# The library's setting BeterSysUtil_vz801802Production_vz801802Service points at
# http://127.0.0.1:8801/vz801802 (any path is answered).
import argparse
import datetime
import json
import os
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

SOAP = "http://schemas.xmlsoap.org/soap/envelope/"
MSG = "http://schemas.vecozo.nl/VZ801802/v1/messages"
TYP = "http://schemas.vecozo.nl/VZ801802/v1/types"
DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "verzekerden.json")


def datum(tekst):
    return datetime.date.fromisoformat(tekst[:10]) if tekst else None


def elfproef(bsn):
    cijfers = str(bsn).zfill(9)
    if len(cijfers) != 9 or not cijfers.isdigit():
        return False
    som = sum(int(c) * w for c, w in zip(cijfers[:8], range(9, 1, -1))) - int(cijfers[8])
    return som % 11 == 0 and int(cijfers) != 0


def postcode(tekst):
    return (tekst or "").replace(" ", "").upper()


def lees_opdracht(el):
    def waarde(naam):
        sub = el.find("{%s}%s" % (TYP, naam))
        if sub is None or sub.get("{http://www.w3.org/2001/XMLSchema-instance}nil") == "true":
            return None
        return (sub.text or "").strip()
    return {n: waarde(n) for n in ("Volgnummer", "Geboortedatum", "Peildatum", "Bsn", "Verzekerdenummer",
                                   "Postcode", "ReferentieZorgaanbieder", "Huisnummer", "Huisnummertoevoeging")}


def zoek(opdracht, verzekerden):
    """Gives (ZoekresultaatType, person or None, date the policies are taken on)."""
    vandaag = datetime.date.today()
    peil = datum(opdracht["Peildatum"]) or vandaag
    geboren = datum(opdracht["Geboortedatum"])
    heeft_bsn = bool(opdracht["Bsn"])
    heeft_adres = bool(opdracht["Postcode"]) or bool(opdracht["Huisnummer"])
    if heeft_bsn and heeft_adres:
        return "MeerdereZoekpadenOpgegeven", None, peil
    if not heeft_bsn and not (opdracht["Postcode"] and opdracht["Huisnummer"] and geboren):
        return "GeenGeldigZoekpad", None, peil
    if peil < vandaag - datetime.timedelta(days=730):
        return "Peildatum2JaarOfOuder", None, peil
    if heeft_bsn:
        if not elfproef(opdracht["Bsn"]):
            return "BsnVoldoetNietAanElfProef", None, peil
        gevonden = [v for v in verzekerden if int(v.get("Bsn") or 0) == int(opdracht["Bsn"])]
        if not gevonden:
            return "BsnOnbekend", None, peil
        gevonden = [v for v in gevonden if datum(v.get("Geboortedatum")) == geboren]
        if not gevonden:
            return "CombinatieBsnGeboortedatumOnbekend", None, peil
    else:
        toevoeging = (opdracht["Huisnummertoevoeging"] or "").upper()
        gevonden = [v for v in verzekerden
                    if postcode(v.get("Postcode")) == postcode(opdracht["Postcode"])
                    and str(v.get("Huisnummer")) == opdracht["Huisnummer"]
                    and (not toevoeging or (v.get("Huisnummertoevoeging") or "").upper() == toevoeging)
                    and datum(v.get("Geboortedatum")) == geboren]
        if not gevonden:
            return "NietGevonden", None, peil
    if len(gevonden) > 1:
        return "MeerderePersonenGevonden", None, peil
    if peil > vandaag:
        return "GevondenPeildatumInToekomst", gevonden[0], vandaag
    return "Gevonden", gevonden[0], peil


def element(naam, waarde):
    if waarde is None or waarde == "":
        return ""
    return "<t:%s>%s</t:%s>" % (naam, escape(str(waarde)), naam)


def verzekerde_xml(persoon, peil):
    polissen = []
    for p in persoon.get("Verzekeringen", []):
        ingang, einde = datum(p.get("Ingangsdatum")), datum(p.get("Einddatum"))
        if (ingang and ingang > peil) or (einde and einde < peil):
            continue
        polissen.append("<t:Verzekering>" + element("Resultaat", "Actief") + element("UZOVI", int(p["UZOVI"]))
                        + element("Verzekerdenummer", p.get("Verzekerdenummer"))
                        + element("SoortVerzekering", p.get("SoortVerzekering"))
                        + element("Pakketcode", p.get("Pakketcode")) + element("Pakketnaam", p.get("Pakketnaam"))
                        + element("Labelcode", p.get("Labelcode")) + element("Labelnaam", p.get("Labelnaam"))
                        + element("Ingangsdatum", ingang.isoformat() if ingang else None)
                        + element("Einddatum", einde.isoformat() if einde else None) + "</t:Verzekering>")
    return ("<t:Verzekerde>" + element("Bsn", persoon.get("Bsn"))
            + "".join(element(n, persoon.get(n)) for n in
                      ("Achternaam1", "Voorvoegsel1", "Achternaam2", "Voorvoegsel2", "Voorletters"))
            + element("CodeGeslacht", int(persoon.get("CodeGeslacht", 0)))
            + "<t:Verzekeringen>" + "".join(polissen) + "</t:Verzekeringen></t:Verzekerde>")


def antwoord(opdrachten, verzekerden):
    if not opdrachten:
        resultaat = "GeenZoekopdrachten"
    elif len(opdrachten) > 20:
        resultaat = "MeerDan20Zoekopdrachten"
    else:
        resultaat = "VerzoekAkkoord"
    delen = []
    if resultaat == "VerzoekAkkoord":
        for opdracht in opdrachten:
            code, persoon, peil = zoek(opdracht, verzekerden)
            delen.append("<t:Zoekresultaat>" + element("Volgnummer", opdracht["Volgnummer"] or "0")
                         + element("Resultaat", code)
                         + element("ReferentieZorgaanbieder", opdracht["ReferentieZorgaanbieder"])
                         + (verzekerde_xml(persoon, peil) if persoon else "") + "</t:Zoekresultaat>")
    return ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="%s"><soap:Body>'
            '<ControleerResponse xmlns="%s" xmlns:t="%s"><Resultaat>%s</Resultaat><Zoekresultaten>%s'
            '</Zoekresultaten></ControleerResponse></soap:Body></soap:Envelope>'
            % (SOAP, MSG, TYP, resultaat, "".join(delen)))


def fout(tekst):
    return ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="%s"><soap:Body><soap:Fault>'
            '<faultcode>soap:Client</faultcode><faultstring>%s</faultstring></soap:Fault></soap:Body>'
            '</soap:Envelope>' % (SOAP, escape(tekst)))


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        lengte = int(self.headers.get("Content-Length") or 0)
        try:
            body = ET.fromstring(self.rfile.read(lengte)).find("{%s}Body" % SOAP)
            verzoek = body.find("{%s}ControleerRequest" % MSG) if body is not None else None
            if verzoek is None:
                raise ValueError("Onbekend verzoek, verwacht ControleerRequest")
            opdrachten = [lees_opdracht(el) for el in verzoek.iter("{%s}Zoekopdracht" % TYP)]
            with open(self.server.data, encoding="utf-8") as f:
                verzekerden = json.load(f)["Verzekerden"]
            tekst, status = antwoord(opdrachten, verzekerden), 200
        except Exception as e:
            tekst, status = fout(str(e)), 500
        inhoud = tekst.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(inhoud)))
        self.end_headers()
        self.wfile.write(inhoud)


def main():
    parser = argparse.ArgumentParser(description="Stand-in COV service (VZ801/802 Controleer)")
    parser.add_argument("--host", default="127.0.0.1")
    parser.add_argument("--port", type=int, default=8801)
    parser.add_argument("--data", default=DATA)
    args = parser.parse_args()
    server = ThreadingHTTPServer((args.host, args.port), Handler)
    server.data = args.data
    print("COV stand-in on http://%s:%d/vz801802, data %s" % (args.host, args.port, args.data), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
