// Fa la parte del gestionale che chiama la classe COM: niente logica sua.
// Argomenti: apiKey apiSecret accountNumber idOrdine connectionString
using System;
using CorrieriCOM;

namespace Esempio
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            Console.WriteLine(new UpsCom().InviaSpedizione(args[0], args[1], args[2], args[3], args[4]));
        }
    }
}
