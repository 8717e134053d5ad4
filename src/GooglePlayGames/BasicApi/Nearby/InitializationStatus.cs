namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Status from a <see cref="INearbyConnectionClient.StartAdvertising"/> or .
    /// <see cref="INearbyConnectionClient.StartDiscovery"/> call.
    /// </summary>
    public enum InitializationStatus
    {
        /// <summary>
        /// Only Success is 0; the other values give reasons the call did not succeed.
        /// </summary>
        Success = 0,
        VersionUpdateRequired = 1,
        InternalError = 2
    }

}
