using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Client object for managing Events in Google Play Games.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Retrieve the Event for the specified eventId, as visible to the currently signed in player.
        /// </summary>
        /// <returns>The response captures the success of the operation. Event is populated with a
        /// snapshot of the events information.  If retrieving the data from the network
        /// failed and a cached copy is available, status will be ResponseStatus.Success but
        /// Event.IsStale() will return true.  If the data is not available the Event will
        /// be null.</returns>
        /// <param name="source">Source.</param>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="callback">Callback.</param>
        ///
        void FetchEvent(DataSource source, string eventId, System.Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Asynchronously retrieve the list of Events visible to the currently signed in player.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="callback">Callback.</param>
        ///
        void FetchAllEvents(DataSource source, System.Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// The Event with the given Id is incremented.  EventIds can be found in the events section of the
        /// Game management UI in the developer console.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="stepsToIncrement">Steps to increment.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }

    /// <summary>
    /// Specifies the visibility settings of a event.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// The event is hidden.  It will not be returned when fetching the list of visible
        /// events.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// The event is visible when fetching all visible events.
        /// </summary>
        Revealed = 2
    }
}
