/*
 * Checks that Elenchi.GetByCode finds a service in the shared ElencoServizi list only by exact,
 * case-sensitive code, and returns null when no code matches.
 */
using CorrieriLibCOM.Ups.Model;
using Xunit;

namespace CorrieriLibCOM.Tests
{
    public class ElenchiTests
    {
        [Fact]
        public void GetByCode_TrovaIlServizioPerCodiceEsatto()
        {
            Assert.Equal("UPS Standard", Elenchi.GetByCode("11").Description);
            Assert.Null(Elenchi.GetByCode("99"));
        }

        [Fact]
        public void GetByCode_DistingueMaiuscoleEMinuscole()
        {
            var servizio = new Service { Code = "2a", Description = "Prova" };
            // ElencoServizi is static and shared with other tests, so the finally block removes
            // the added entry even if an assertion fails.
            Elenchi.ElencoServizi.Add(servizio);
            try
            {
                Assert.Same(servizio, Elenchi.GetByCode("2a"));
                Assert.Null(Elenchi.GetByCode("2A"));
            }
            finally
            {
                Elenchi.ElencoServizi.Remove(servizio);
            }
        }
    }
}
