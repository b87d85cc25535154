#!/usr/bin/env bash
# Comando di avvio: compila l'esempio, installa i pacchetti Debian che servono (se mancano),
# compila gli stand-in, avvia lo stand-in di SQL Server con lo schema e i dati di esempio e
# quello dell'API UPS, esegue l'esempio sul documento di esempio sul display corrente (la
# maschera si apre; Conferma prenota la spedizione), stampa il risultato e ferma gli stand-in.
set -euo pipefail
cd "$(dirname "$0")/.."

dotnet build example

source stubs/avvia.sh db/schema.sql example/dati-esempio.sql

mkdir -p "$HOME/Desktop"
mono example/bin/Debug/net48/Esempio.exe chiave segreto A1B2C3 6f1c2a3e-8b4d-4c5e-9a7f-0123456789ab \
    "Server=127.0.0.1,14330;Database=Dinamico;User Id=sa;Password=prova;Encrypt=false"
