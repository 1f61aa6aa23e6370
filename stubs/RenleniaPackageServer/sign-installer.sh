#!/usr/bin/env bash
# Signs the stand-in full installer for the online installer's signature check (run time only; no
# key or certificate is kept in the repo).
# Usage: sign-installer.sh <unsigned.exe> <cert folder> <signed.exe> [signer common name]
# The cert folder keeps a test root ("Renlenia Test Root"); the first run makes it and adds it to
# Mono's trusted roots of the current user (certmgr -add -c Trust; XDG_CONFIG_HOME moves that store).
# Each run makes a code-signing certificate under that root whose CN is the given name (by default
# the signer that the installer expects) and signs with osslsigncode.
set -euo pipefail
in=$1 dir=$2 out=$3 cn=${4:-Example Software Co., Ltd.}
mkdir -p "$dir" "$(dirname "$out")"
if [ ! -e "$dir/root.crt" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -keyout "$dir/root.key" -out "$dir/root.crt" -days 3650 \
    -subj "/CN=Renlenia Test Root" -addext "basicConstraints=critical,CA:TRUE" \
    -addext "keyUsage=critical,keyCertSign,cRLSign" 2>/dev/null
  certmgr -add -c Trust "$dir/root.crt" >/dev/null
fi
leaf=$(mktemp -d)
trap 'rm -rf "$leaf"' EXIT
printf 'basicConstraints=CA:FALSE\nkeyUsage=critical,digitalSignature\nextendedKeyUsage=codeSigning\n' > "$leaf/ext"
openssl req -newkey rsa:2048 -nodes -keyout "$leaf/key" -out "$leaf/csr" -subj "/O=$cn/CN=$cn" 2>/dev/null
openssl x509 -req -in "$leaf/csr" -CA "$dir/root.crt" -CAkey "$dir/root.key" -set_serial "0x$(openssl rand -hex 8)" \
  -out "$leaf/crt" -days 365 -extfile "$leaf/ext" 2>/dev/null
rm -f "$out"
osslsigncode sign -certs "$leaf/crt" -key "$leaf/key" -h sha256 -in "$in" -out "$out" >/dev/null
