using System.Globalization;
using System.Reflection;
using MelvoTo;

namespace SoldaTo
{
    public static class EnvironmentInfo
    {
        public const string AppName = "SoldaTo";

        /// <summary>
        /// The program's own version, sent to devices as the protocol version.
        /// </summary>
        public static readonly NumericVersion Version = new NumericVersion(
            (ushort)Assembly.GetExecutingAssembly().GetName().Version.Major,
            (ushort)Assembly.GetExecutingAssembly().GetName().Version.Minor);

        /// <summary>
        /// The brand is chosen when the program is built (-p:Brand=GhostProgrammer or Pelvolin).
        /// </summary>
#if GHOST_PROGRAMMER
        public const bool IsGhostProgrammerBrandedVersion = true;
#else
        public const bool IsGhostProgrammerBrandedVersion = false;
#endif

#if PELVOLIN
        public const bool IsPelvolinBrandedVersion = true;
#else
        public const bool IsPelvolinBrandedVersion = false;
#endif

        public static bool IsRussian
        {
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru"; }
        }
    }
}
