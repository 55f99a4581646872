/*
 * Wraps the Kernel32 Multilingual User Interface functions that read and set the user, system,
 * process and thread UI languages and the default locale names, along with the MUI flag constants
 * those calls take. Private extern declarations carry the native signatures. Public members of the
 * same class expose them as properties, or as methods that work with .NET strings and string
 * arrays. The getters for preferred-language lists call the native function twice, first to learn
 * the buffer size and then to fill a char buffer, and they split the returned null-separated list
 * into an array. The setters work the other way, joining an array into one null-separated string
 * before the native call. The class keeps no state of its own.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace nordeTia.DynamikLight.Utils
{
    /// <summary>
    /// Several public methods share a name with a private extern. C# picks the extern when the call
    /// passes the native buffer arguments and picks the wrapper otherwise, so each wrapper reaches
    /// its own extern through the argument list.
    /// </summary>
    public static class MUI
    {
        // from minwinbase.h
        public const int LOCALE_NAME_MAX_LENGTH = 85;

        // Dword MUI_XX APIs flags definitions
        //
        public const uint MUI_LANGUAGE_ID = 0x4;  // Use LCID or LANGID for engine languages
        public const uint MUI_LANGUAGE_NAME = 0x8;  // Use culture names such as "tr-TR" for engine languages

        public const uint MUI_MERGE_SYSTEM_FALLBACK = 0x10;   // GetThreadPreferredUILanguages merges with System Fallback list
        public const uint MUI_MERGE_USER_FALLBACK = 0x20;   // GetThreadPreferredUILanguages merges with User Fallback list
        /// <summary>
        /// Combines both merge flags: 0x10 | 0x20 = 0x30.
        /// </summary>
        public const uint MUI_UI_FALLBACK = MUI_MERGE_SYSTEM_FALLBACK | MUI_MERGE_USER_FALLBACK;

        public const uint MUI_THREAD_LANGUAGES = 0x40;   // Return thread languages only. e.g. GetProcessPreferredUILanguages(MUI_THREAD_LANGUAGES) returns error

        public const uint MUI_CONSOLE_FILTER = 0x100;    // LANGID result with console capable filtering
        public const uint MUI_COMPLEX_SCRIPT_FILTER = 0x200;    // LANGID result with complex script filtering

        public const uint MUI_RESET_FILTERS = 0x1;    // Used to reset ANY filters currently on the thread. If this flag is passed to any MUI call, then flags passed in to other calls are ignored and filters are reset to NULL.

        // for low-level MUI routines (prefix usage Mxx)
        public const uint MUI_USER_PREFERRED_UI_LANGUAGES = 0x10;  // set or query per-user preferred languages, on by default
        /// <summary>
        /// Every value from 0x10 to 0x200 in this group repeats a value from the group above; for
        /// example, 0x10 and 0x20 match the two merge flags. A bit's meaning therefore depends on
        /// which call receives it.
        /// </summary>
        public const uint MUI_USE_INSTALLED_LANGUAGES = 0x20;  // always include installed languages into preference list
        public const uint MUI_USE_SEARCH_ALL_LANGUAGES = 0x40;  // always include all languages into preference list
        public const uint MUI_LANG_NEUTRAL_PE_FILE = 0x100; // LangNeutralUI PE flag
        public const uint MUI_NON_LANG_NEUTRAL_FILE = 0x200; // all file carry language specific resource
        public const uint MUI_MACHINE_LANGUAGE_SETTINGS = 0x400; // default is current user UI language settings, this flag allow turn to machine UI languages

        // File type flags (for output only)
        public const uint MUI_FILETYPE_NOT_LANGUAGE_NEUTRAL = 0x0001;
        public const uint MUI_FILETYPE_LANGUAGE_NEUTRAL_MAIN = 0x0002;
        public const uint MUI_FILETYPE_LANGUAGE_NEUTRAL_MUI = 0x0004;

        // Dword MUI_XX query types
        public const uint MUI_QUERY_TYPE = 0x1;  // query type of current file
        public const uint MUI_QUERY_CHECKSUM = 0x2;  // query the checksum of current file
        public const uint MUI_QUERY_LANGUAGE_NAME = 0x4;  // query current language name
        public const uint MUI_QUERY_RESOURCE_TYPES = 0x8;  // query resource types of current file

        // structure passed to MUI_QUERY_DATAFILE APIs
        public const uint MUI_FILEINFO_VERSION = 0x1;

        // structure passed to MUI_QUERY_LANGUAGE_LIST APIs
        public const uint MUI_FULL_LANGUAGE = 0x1;     // LANGID_FULL
        public const uint MUI_PARTIAL_LANGUAGE = 0x2;     // LANGID_PARTIAL
        public const uint MUI_LIP_LANGUAGE = 0x4;     // LPI
        public const uint MUI_LANGUAGE_INSTALLED = 0x20;  // installed languages on the machine
        public const uint MUI_LANGUAGE_LICENSED = 0x40;  // licensed languages on the machine

        /// <summary>
        /// CharSet.Auto selects the wide-character entry points on Windows NT-based systems, which
        /// matches buffers that are sized in characters.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern int GetUserDefaultLocaleName([Out] StringBuilder lpLocaleName, int cchLocaleName);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern int GetSystemDefaultLocaleName([Out] StringBuilder lpLocaleName, int cchLocaleName);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern ushort GetUserDefaultUILanguage();

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern ushort GetSystemDefaultLangID();

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern ushort GetUserDefaultLangID();

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern ushort GetThreadUILanguage();

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern ushort SetThreadUILanguage(ushort LangId);

        /// <summary>
        /// The four getter externs share one shape. pulNumLanguages receives the language count,
        /// and pcchLanguagesBuffer passes the buffer size in and carries back the size, in
        /// characters, that was written or is needed.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool GetUserPreferredUILanguages(UInt32 dwFlags, out Int32 pulNumLanguages,
          [Out] char[] pwszLanguagesBuffer, ref Int32 pcchLanguagesBuffer);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool GetSystemPreferredUILanguages(UInt32 dwFlags, out Int32 pulNumLanguages,
          [Out] char[] pwszLanguagesBuffer, ref Int32 pcchLanguagesBuffer);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool GetProcessPreferredUILanguages(UInt32 dwFlags, out Int32 pulNumLanguages,
          [Out] char[] pwszLanguagesBuffer, ref Int32 pcchLanguagesBuffer);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool GetThreadPreferredUILanguages(UInt32 dwFlags, out Int32 pulNumLanguages,
          [Out] char[] pwszLanguagesBuffer, ref Int32 pcchLanguagesBuffer);

        /// <summary>
        /// The setter externs take the whole list as one string of null-separated names. The
        /// marshaller adds one more terminating null when it copies the string, and that null
        /// closes the list.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool SetProcessPreferredUILanguages(UInt32 dwFlags, [In] string pwszLanguagesBuffer,
          out Int32 pulNumLanguages);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool SetThreadPreferredUILanguages(UInt32 dwFlags, [In] string pwszLanguagesBuffer,
          out Int32 pulNumLanguages);

        public static UInt16 UserDefaultUILanguage => MUI.GetUserDefaultUILanguage();
        public static UInt16 UserDefaultLangID => MUI.GetUserDefaultLangID();
        public static UInt16 SystemDefaultLangID => MUI.GetSystemDefaultLangID();

        /// <summary>
        /// Both getting and setting act only on the calling thread.
        /// </summary>
        public static UInt16 ThreadUILanguage
        {
            get
            {
                return MUI.GetThreadUILanguage();
            }
            set
            {
                MUI.SetThreadUILanguage(value);
            }
        }

        public static string GetUserDefaultLocaleName()
        {
            // The native call returns the number of characters it wrote, so a result of 0 means
            // failure and the method returns null.
            StringBuilder result = new StringBuilder(MUI.LOCALE_NAME_MAX_LENGTH);
            return MUI.GetUserDefaultLocaleName(result, MUI.LOCALE_NAME_MAX_LENGTH) > 0 ? result.ToString() : null;
        }

        public static string GetSystemDefaultLocaleName()
        {
            StringBuilder result = new StringBuilder(MUI.LOCALE_NAME_MAX_LENGTH);
            // Same pattern as GetUserDefaultLocaleName, applied to the system-wide default locale.
            return MUI.GetSystemDefaultLocaleName(result, MUI.LOCALE_NAME_MAX_LENGTH) > 0 ? result.ToString() : null;
        }

        /// <summary>
        /// Returns null when the size query fails or reports no languages.
        /// </summary>
        public static string[] GetUserPreferredUILanguages(UInt32 dwFlags = MUI_LANGUAGE_NAME)
        {
            Int32 NumLanguages;
            Int32 LanguagesLength = 0;

            // The first call passes no buffer and a size of 0, so only the count and the required
            // size, in characters including every null, come back.
            if (MUI.GetUserPreferredUILanguages(dwFlags, out NumLanguages, null, ref LanguagesLength) == true)
                if (NumLanguages > 0)
                {
                    char[] Languages = new char[LanguagesLength];
                    MUI.GetUserPreferredUILanguages(dwFlags, out NumLanguages, Languages, ref LanguagesLength);
                    // The native list ends with an extra null, for example "en-US\0fr-FR\0\0" at
                    // 13 characters. TrimEnd drops the trailing nulls, so Split yields ["en-US",
                    // "fr-FR"] with no empty last entry.
                    return new string(Languages).TrimEnd('\0').Split('\0');
                }

            return null;
        }

        /// <summary>
        /// Same two-call pattern as GetUserPreferredUILanguages, reading the system list.
        /// </summary>
        public static string[] GetSystemPreferredUILanguages(UInt32 dwFlags = MUI_LANGUAGE_NAME)
        {
            Int32 NumLanguages;
            Int32 LanguagesLength = 0;

            if (MUI.GetSystemPreferredUILanguages(dwFlags, out NumLanguages, null, ref LanguagesLength) == true)
                if (NumLanguages > 0)
                {
                    char[] Languages = new char[LanguagesLength];
                    MUI.GetSystemPreferredUILanguages(dwFlags, out NumLanguages, Languages, ref LanguagesLength);
                    return new string(Languages).TrimEnd('\0').Split('\0');
                }

            return null;
        }

        /// <summary>
        /// Same two-call pattern, reading the list set for this process.
        /// </summary>
        public static string[] GetProcessPreferredUILanguages(UInt32 dwFlags = MUI_LANGUAGE_NAME)
        {
            Int32 NumLanguages;
            Int32 LanguagesLength = 0;

            if (MUI.GetProcessPreferredUILanguages(dwFlags, out NumLanguages, null, ref LanguagesLength) == true)
                if (NumLanguages > 0)
                {
                    char[] Languages = new char[LanguagesLength];
                    MUI.GetProcessPreferredUILanguages(dwFlags, out NumLanguages, Languages, ref LanguagesLength);
                    return new string(Languages).TrimEnd('\0').Split('\0');
                }

            return null;
        }

        /// <summary>
        /// Same two-call pattern, reading the calling thread's list; merge flags such as
        /// MUI_UI_FALLBACK apply to this call.
        /// </summary>
        public static string[] GetThreadPreferredUILanguages(UInt32 dwFlags = MUI_LANGUAGE_NAME)
        {
            Int32 NumLanguages;
            Int32 LanguagesLength = 0;

            if (MUI.GetThreadPreferredUILanguages(dwFlags, out NumLanguages, null, ref LanguagesLength) == true)
                if (NumLanguages > 0)
                {
                    char[] Languages = new char[LanguagesLength];
                    MUI.GetThreadPreferredUILanguages(dwFlags, out NumLanguages, Languages, ref LanguagesLength);
                    return new string(Languages).TrimEnd('\0').Split('\0');
                }

            return null;
        }

        public static bool SetProcessPreferredUILanguages(UInt32 dwFlags, string[] LanguagesCollection,
          out Int32 NumLanguages)
        {
            // A null LanguagesCollection leaves the buffer null, and null is what gets passed on.
            // An empty array, or one that holds only null or empty names, gives an empty string
            // instead.
            string pwszLanguagesBuffer = null;

            if (LanguagesCollection != null)
            {
                StringBuilder builder = new StringBuilder();

                foreach (string Language in LanguagesCollection)
                    if (string.IsNullOrEmpty(Language) == false)
                    {
                        builder.Append(Language);
                        builder.Append('\0');
                    }

                pwszLanguagesBuffer = builder.ToString();
            }

            return MUI.SetProcessPreferredUILanguages(dwFlags, pwszLanguagesBuffer, out NumLanguages);
        }

        public static bool SetThreadPreferredUILanguages(UInt32 dwFlags, string[] LanguagesCollection,
          out Int32 NumLanguages)
        {
            string pwszLanguagesBuffer = null;

            if (LanguagesCollection != null)
            {
                StringBuilder builder = new StringBuilder();

                foreach (string Language in LanguagesCollection)
                    if (string.IsNullOrEmpty(Language) == false)
                    {
                        builder.Append(Language);
                        builder.Append('\0');
                    }

                pwszLanguagesBuffer = builder.ToString();
            }

            // Builds the null-separated list the same way as SetProcessPreferredUILanguages, but
            // applies it to the calling thread.
            return MUI.SetThreadPreferredUILanguages(dwFlags, pwszLanguagesBuffer, out NumLanguages);
        }
    }
}
