// Stand-in dei server esterni che su queste macchine non ci sono.
//   dotnet Stubs.dll sql <porta> <file.sql>...   SQL Server del gestionale (TdsServer.cs)
//   dotnet Stubs.dll ups <porta>                 API UPS, token e spedizione (UpsServer.cs)
// Ascolta solo su 127.0.0.1.

int porta = int.Parse(args[1]);
if (args[0] == "sql")
    TdsServer.Avvia(porta, args.Skip(2).ToArray());
else
    UpsServer.Avvia(porta);
