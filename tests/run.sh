#!/usr/bin/env bash
# Comando di prova: compila tutto, installa i pacchetti Debian che servono (se mancano) e
# avvia i due stand-in con stubs/avvia.sh, ed esegue i test sotto Mono, con Xvfb per la maschera.
set -euo pipefail
cd "$(dirname "$0")/.."

dotnet build tests/CorrieriLibCOM.Tests

source stubs/avvia.sh db/schema.sql

# Le etichette vanno sul Desktop: una HOME di prova che ne ha uno.
casa=$(mktemp -d)
mkdir "$casa/Desktop"
HOME=$casa DOTNET_CLI_HOME=$HOME xvfb-run -a dotnet test tests/CorrieriLibCOM.Tests --no-build
