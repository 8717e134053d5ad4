namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Callback interface passed into <see cref="INearbyConnectionClient"/>'s approval requirement
    /// methods.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Handles receiving a payload from a remote endpoint.
        /// </summary>
        /// <param name="remoteEndpointId">The remote endpoint originating the message.</param>
        /// <param name="data">The data received.</param>
        /// <param name="isReliableMessage">
        /// Whether the message is reliable. An unreliable message may be lost or arrive out of
        /// order.
        /// </param>
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

        /// <summary>
        /// Handles a remote endpoint disconnecting from the local endpoint.  Called before the remote
        /// endpoint is removed from the connected set by
        /// <see cref="GooglePlayGames.BasicApi.Nearby.INearbyConnectionClient.DisconnectFromEndpoint"/>.
        /// </summary>
        /// <param name="remoteEndpointId">The remote endpoint that has disconnected.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }

}
