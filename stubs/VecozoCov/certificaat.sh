#!/usr/bin/env bash
# Part of the stand-in for the insurer's COV service (VZ801/802): the client certificate the real
# service asks for can't be had, so this makes a self-signed one for this machine with the serial
# that BSccVestigingen.COVCertificaat names (hex, as X509Certificate.GetSerialNumberString gives it)
# and puts it in Mono's CurrentUser\My store ($XDG_CONFIG_HOME/.mono or ~/.config/.mono).
# Does nothing when the store already holds it.   bash certificaat.sh SERIAL
set -euo pipefail
serial=$(echo "${1:?serial, e.g. 5801802001}" | tr a-f A-F)
naam="BeterSys COV $serial"
lijst=$(certmgr -list -c My 2>/dev/null || true)
if grep -q "CN=$naam\s*$" <<<"$lijst"; then exit 0; fi
tmp=$(mktemp -d); trap 'rm -rf "$tmp"' EXIT
openssl req -x509 -newkey rsa:2048 -nodes -keyout "$tmp/k.pem" -out "$tmp/c.pem" -days 3650 \
  -subj "/CN=$naam" -set_serial "0x$serial" 2>/dev/null
openssl pkcs12 -export -legacy -inkey "$tmp/k.pem" -in "$tmp/c.pem" -out "$tmp/c.pfx" -passout pass:cov
certmgr -add -c -p cov My "$tmp/c.pfx" >/dev/null
