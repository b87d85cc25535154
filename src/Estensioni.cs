namespace CorrieriLibCOM
{
    public static class Estensioni
    {
        /// <summary>
        /// Joins the base URL and the path with exactly one '/' between them; a query string in
        /// the path is kept as it is.
        /// </summary>
        public static string UrlCombine(string baseUrl, string percorso)
        {
            return baseUrl.TrimEnd('/') + "/" + percorso.TrimStart('/');
        }
    }
}
