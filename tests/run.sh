#!/usr/bin/env bash
# Comando di prova: installa i pacchetti Debian che servono (se mancano), compila tutto,
# avvia i due stand-in di stubs/ ed esegue i test sotto Mono, con Xvfb per la maschera.
set -euo pipefail
cd "$(dirname "$0")/.."

pacchetti="mono-devel libmono-system-windows-forms4.0-cil xvfb xauth"
if ! dpkg -s $pacchetti >/dev/null 2>&1; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q $pacchetti
fi

dotnet build stubs
dotnet build tests/CorrieriLibCOM.Tests

stub=stubs/bin/Debug/net10.0/Stubs.dll
dotnet $stub sql 14330 db/schema.sql & sql=$!
dotnet $stub ups 18080 & ups=$!
trap 'kill $sql $ups 2>/dev/null || true' EXIT
for porta in 14330 18080; do
    for i in $(seq 100); do (echo > /dev/tcp/127.0.0.1/$porta) 2>/dev/null && break; sleep 0.2; done
done

# Le etichette vanno sul Desktop: una HOME di prova che ne ha uno.
casa=$(mktemp -d)
mkdir "$casa/Desktop"
export UPS_BASE_URL=http://127.0.0.1:18080
HOME=$casa DOTNET_CLI_HOME=$HOME xvfb-run -a dotnet test tests/CorrieriLibCOM.Tests --no-build
