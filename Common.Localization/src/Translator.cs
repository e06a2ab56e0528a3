namespace Common.Localization
{
    /// <summary>
    /// English is the source language and the only one that ships, so every text is its own
    /// translation.
    /// </summary>
    public class Translator
    {
        private Translator()
        {
        }

        public static Translator Instance { get; } = new Translator();

        /// <summary>
        /// With no other language shipped there is no converter table to load.
        /// </summary>
        public void InitTranslateConverter()
        {
        }
    }

    public static class TranslatorExtension
    {
        public static string Translate(this string text)
        {
            return text;
        }
    }
}
