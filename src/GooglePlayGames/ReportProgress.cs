/*
 * Declares the callback signature used to report progress for an id and receive a success flag.
 */
namespace GooglePlayGames
{
    using System;

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
