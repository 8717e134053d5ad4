namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Signature of a conflict callback routine.
    /// </summary>
    public delegate void ConflictCallback(
        IConflictResolver resolver,
        ISavedGameMetadata original,
        byte[] originalData,
        ISavedGameMetadata unmerged,
        byte[] unmergedData);

}
