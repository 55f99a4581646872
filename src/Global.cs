namespace nordeTia.DynamikLight
{
    /// <summary>
    /// State shared across the program.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// Set when the program is about to quit for good (e.g. for an update), so closing the
        /// main window is not turned into hiding it.
        /// </summary>
        public static bool Exit { get; set; }

        private static volatile bool lightingServiceInitFinished;

        /// <summary>
        /// Set once the lighting service has been started and checked; the update check waits for it.
        /// </summary>
        public static bool LightingServiceInitFinished
        {
            get => lightingServiceInitFinished;
            set => lightingServiceInitFinished = value;
        }
    }
}
