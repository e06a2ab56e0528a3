/*
 * NamingEnum picks which text NamingHelper.GetName adds or changes. BaseNamingEnum picks whether
 * that text goes before the name, replaces it or goes after it, or whether the letter case
 * changes.
 */
namespace Common.ImageExport.Enums
{
    public class NamingEnums
    {
        public enum NamingEnum
        {
            NONE,
            FILE_NAME,
            CUSTOM_TEXT,
            COUNTER,
            TIMESTAMP,
            LEAVE_AS_IT_IS,
            UPPER_CASE,
            LOWER_CASE,
        }

        public enum BaseNamingEnum
        {
            PREFIX,
            BASE,
            SUFFIX,
            LETTERS,
        }
    }
}
