namespace SolneDor.IVS.ImageStreams
{
    /// <summary>
    /// This interface provides the method needed for <see cref="InvalidSessions SessionManager.InvalidSessions"/> container.
    /// </summary>
	public interface IInvalidSessionManager
	{
        /// <summary>
        /// Add the combination of IP address and <see cref="SessionID"/> to the <see cref="InvalidSessions SessionManager.InvalidSessions"/> container.
        /// This is prevent the system from reconnecting to that particular session (streamsender process), because it know it is invalid.
        /// </summary>
        /// <param name="host">The host (IP address) to the invalid session identified by sessionID.</param>
        /// <param name="sessionID">The session id of the corresponding streamsender process that is invalid.</param>
		void AddInvalidSession(string host, ulong sessionID);
	}
}
