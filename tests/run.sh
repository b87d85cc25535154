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

dotnet build tests/CorrieriLibCOM.Tests

source stubs/avvia.sh db/schema.sql

# Le etichette vanno sul Desktop: una HOME di prova che ne ha uno.
casa=$(mktemp -d)
mkdir "$casa/Desktop"
HOME=$casa DOTNET_CLI_HOME=$HOME xvfb-run -a dotnet test tests/CorrieriLibCOM.Tests --no-build
