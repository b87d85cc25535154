#!/usr/bin/env bash
# Comando di avvio: compila l'esempio e gli stand-in, avvia lo stand-in di SQL Server con lo
# schema e i dati di esempio e quello dell'API UPS, esegue l'esempio sul documento di esempio
# sul display corrente (la maschera si apre; Conferma prenota la spedizione), stampa il
# risultato e ferma gli stand-in.
set -euo pipefail
cd "$(dirname "$0")/.."

dotnet build stubs
dotnet build example

stub=stubs/bin/Debug/net10.0/Stubs.dll
dotnet $stub sql 14330 db/schema.sql example/dati-esempio.sql & sql=$!
dotnet $stub ups 18080 & ups=$!
trap 'kill $sql $ups 2>/dev/null || true' EXIT
for porta in 14330 18080; do
    for i in $(seq 100); do (echo > /dev/tcp/127.0.0.1/$porta) 2>/dev/null && break; sleep 0.2; done
done

mkdir -p "$HOME/Desktop"
export UPS_BASE_URL=http://127.0.0.1:18080
mono example/bin/Debug/net48/Esempio.exe chiave segreto A1B2C3 6f1c2a3e-8b4d-4c5e-9a7f-0123456789ab \
    "Server=127.0.0.1,14330;Database=Dinamico;User Id=sa;Password=prova;Encrypt=false"
