#!/usr/bin/env bash
# Plays the scene on this machine: the CDN replacement (openssl s_server on 127.0.0.1:443, serving stubs/cdn
# with a certificate for img.alicdn.com made now), the HTTPDNS stand-in pointing the demo's hosts at
# 127.0.0.1, then the example. Exits with the example's status.
set -eu
root=$(cd "$(dirname "$0")" && pwd)
command -v openssl >/dev/null || { apt-get update && apt-get install -y openssl; }
dotnet build "$root/example" -v quiet -nologo
work=$(mktemp -d)
openssl req -x509 -newkey rsa:2048 -nodes -days 1 -subj /CN=img.alicdn.com \
	-addext subjectAltName=DNS:img.alicdn.com -keyout "$work/key.pem" -out "$work/cert.pem" 2>/dev/null
printf '127.0.0.1 img.alicdn.com www.taobao.com\n' > "$work/hosts"
cd "$root/stubs/cdn"
openssl s_server -quiet -WWW -accept 127.0.0.1:443 -cert "$work/cert.pem" -key "$work/key.pem" &
server=$!
trap 'kill $server; rm -rf "$work"' EXIT
cd "$root"
for i in $(seq 50); do (: </dev/tcp/127.0.0.1/443) 2>/dev/null && break; sleep 0.1; done
status=0
SSL_CERT_FILE="$work/cert.pem" HTTPDNS_HOSTS="$work/hosts" dotnet run --no-build --project example || status=$?
exit $status
