namespace SolneDor.SDK
{
    public static class Factory
    {
        private static IVideoManagement _instance;
       /// <summary>
       /// Gets the i video management.
       /// </summary>
       /// <returns>Returns <see cref="IVideoManagement" />.</returns>
        public static IVideoManagement GetIVideoManagement()
        {
            // Lazy creation with no lock; concurrent first calls can each construct a
            // VideoManagement.
            if (_instance == null)
            {
                _instance = new VideoManagement();
            }
            return _instance;
        }
        /// <summary>
        /// Disposes the i video management.
        /// </summary>
        public static void DisposeIVideoManagement()
        {
            if (_instance == null)
            {
                return;
            }
            // Clearing after Dispose lets the next GetIVideoManagement call build a fresh
            // instance; a second dispose call does nothing.
            _instance.Dispose();
            _instance = null;
        }
    }
}
