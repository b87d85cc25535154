# Da includere con `source`: installa i pacchetti Debian che servono (Mono, Windows Forms,
# Xvfb) se mancano, compila e avvia i due stand-in, SQL Server (porta 14330) con i file .sql
# dati come argomenti e l'API UPS (porta 18080), li aspetta e li ferma, per process id,
# all'uscita dello script che lo include.
pacchetti="mono-devel libmono-system-windows-forms4.0-cil xvfb xauth"
if ! dpkg -s $pacchetti >/dev/null 2>&1; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q $pacchetti
fi

dotnet build stubs
stub=stubs/bin/Debug/net10.0/Stubs.dll
dotnet $stub sql 14330 "$@" & sql=$!
dotnet $stub ups 18080 & ups=$!
trap 'kill $sql $ups 2>/dev/null || true' EXIT
for porta in 14330 18080; do
    for i in $(seq 100); do (echo > /dev/tcp/127.0.0.1/$porta) 2>/dev/null && break; sleep 0.2; done
done
export UPS_BASE_URL=http://127.0.0.1:18080
