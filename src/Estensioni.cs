namespace CorrieriLibCOM
{
    public static class Estensioni
    {
        /// <summary>
        /// Unisce l'URL di base e il percorso con una sola '/' tra i due; l'eventuale query
        /// string del percorso resta com'è.
        /// </summary>
        public static string UrlCombine(string baseUrl, string percorso)
        {
            return baseUrl.TrimEnd('/') + "/" + percorso.TrimStart('/');
        }
    }
}
