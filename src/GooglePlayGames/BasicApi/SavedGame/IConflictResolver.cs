namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Interface used by the conflict callback to choose the metadata to be committed.   The game
    /// author should examine the data from the conflict callback and choose one, or the other.
    /// The plugin will prompt the player if the current data conflicts.
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Commit the provided metadata.
        /// </summary>
        /// <param name="chosenMetadata">Chosen metadata.</param>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }

}
