namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Listens for endpoint discovery events. Implementors: use this in conjunction with
    /// <see cref="GooglePlayGames.BasicApi.Nearby.INearbyConnectionClient.StartAdvertising"/>.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// Called when <see cref="GooglePlayGames.BasicApi.Nearby.INearbyConnectionClient.StartAdvertising"/>
        /// has located an advertising endpoint.
        /// </summary>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// Called when <see cref="GooglePlayGames.BasicApi.Nearby.INearbyConnectionClient.StartAdvertising"/>
        /// is no longer able to reach a previously-discovered advertising endpoint.
        /// </summary>
        void OnEndpointLost(string lostEndpointId);
    }

}
