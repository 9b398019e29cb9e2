// Replacement for R2API's LanguageAPI: a token added here is what the game's language lookup returns.
using RoR2;

namespace R2API
{
    public static class LanguageAPI
    {
        public static void Add(string key, string value)
        {
            Language.strings[key] = value;
        }
    }
}
