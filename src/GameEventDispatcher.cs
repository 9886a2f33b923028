using System;
using System.Collections.Generic;
using System.Linq;


public class GameEvent
{
    // Event type
    public string type { get; protected set; }

    public GameEvent(string type)
    {
        this.type = type;
    }
}

/// <summary>
/// Keyed by string type; each key holds one multicast delegate of a single listener signature.
/// </summary>
public class GameEventDispatcher : IDisposable
{
    #region Fields

    // Dictionary of listeners, with the type as key
    protected Dictionary<string, Delegate> eventListeners;

    // To detect the triggering of Dispose()
    private bool disposed = false;

    #endregion

    #region Constructor and Destructor

    public GameEventDispatcher()
    {
        // For each event type, we reserve an entry in the Dictionary
        eventListeners = new Dictionary<string, Delegate>();
    }

    ~GameEventDispatcher()
    {
        // Since we can't guarantee when the garbage collector will call the destructor,
        // the finalizer only drops the reference to the listeners
        Dispose(false);
    }

    #endregion

    /// <summary>
    /// Part of the standard dispose pattern:
    ///  - Cleaning up managed/unmanaged resources either way
    ///  - Calling GC.SuppressFinalize to prevent finalization code from running on an object that's been manually disposed
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases the registered listeners.
    /// </summary>
    /// <param name="disposing">Indicates whether the objects is being cleaned up as part of a call to Dispose or in a finalizer</param>
    public void Dispose(bool disposing)
    {
        // Makes repeated Dispose calls harmless.
        if (disposed) return;

        if (disposing)
        {
            RemoveAllListeners(); // Free your own custom resources
        }
        // Cleared in both paths; any call after disposal that touches eventListeners will throw.
        eventListeners = null;

        disposed = true; // Set a flag so a repeated call to dispose won't do anything
    }

    #region Private/protected Methods

    /// <summary>
	///  Helper function that casts into the expected type and dispatches events
	/// </summary>
	/// <typeparam name="TEvent"> The type of event object </typeparam>
	/// <param name="evt"> The instance of the event object to dispatch to listeners </param>
	private void DispatchEvent<TEvent>(TEvent evt) where TEvent : GameEvent
    {
        // Try to get the value (the delegate function) for that event
        // Internally, the TryGetValue method looks up a key in the dictionary and when it finds it, 
        // it will take the value from the dictionary entry and copy it into the out parameter (if the key is not found, it assigns null to the out parameter). 
        // All very efficient, and it will only probe the dictionary once and avoid copying lists then copying their contents into new arrays.
        string type = evt.type;
        Delegate d;
        // Dispatching a type with no listeners does nothing; this also runs after Dispose, when
        // eventListeners is null.
        if (eventListeners.TryGetValue(type, out d))
        {
            // Listeners are matched by exact delegate type, so one registered as
            // Action<GameEvent<int>> never fires for a dispatch built as GameEvent<long>, and one
            // of the wrong type on this key is skipped silently.
            if (d is Action<TEvent>)
            {
                (d as Action<TEvent>)(evt);
            }
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
	/// Adds a listener for specified event that will get invoked when DispatchEvent is called
	/// </summary>
    ///
	/// <typeparam name="TEvent"> The type of event object </typeparam>
	/// <param name="type"> Event type </param>
	/// <param name="listener"> Function that accepts TEvent as a single parameter and has a void return type</param>
    public void AddEventListener<TEvent>(string type, Action<TEvent> listener) where TEvent : GameEvent
    {
        // Null or empty type is ignored rather than thrown, for add and remove alike.
        if (string.IsNullOrEmpty(type)) return;

        Delegate d;
        if (eventListeners.TryGetValue(type, out d))
        {
            // So try and combine the delegate instance with the newly given one
            // This effectively adds the new delegate the linked list of GameEvent listeners. 
            eventListeners[type] = Delegate.Combine(d, listener);
        }
        else
            eventListeners[type] = listener;  // There are no events for the specified type, so we set it to the new given listener
    }

    /// <summary>
    /// Removes a listener for specified event
    /// </summary>
    ///
    /// <typeparam name="TEvent"> The type of event object </typeparam>
    /// <param name="type"> Event type </param>
    /// <param name="listener"> Function that accepts TEvent as a single parameter and has a void return type</param>
    public void RemoveEventListener<TEvent>(string type, Action<TEvent> listener) where TEvent : GameEvent
    {
        if (string.IsNullOrEmpty(type)) return;

        Delegate d;
        if (eventListeners.TryGetValue(type, out d))
        {
            // Delegate.Remove drops the last matching occurrence only; a listener added twice must
            // be removed twice.
            Delegate currentDel = Delegate.Remove(d, listener);
            eventListeners[type] = currentDel;

            // If the delegate instance is empty
            // that means there is no delegate function to call (event listener) associated with this event type as key
            if (currentDel == null)
            {
                // The key is dropped once empty so the next AddEventListener takes the plain
                // assignment path instead of combining with null.
                eventListeners.Remove(type);
            }
        }
    }

    /// <summary>
    /// Dispatches an Event of the given type to all registered listeners.
    /// </summary>
    ///
    /// <param name="type"> Event type</param>
    public void DispatchEvent(string type)
    {
        // Reaches only listeners registered as Action<GameEvent>, not those expecting a payload.
        DispatchEvent(new GameEvent(type));
    }

    /// <summary>
    /// Dispatches an Event of type TEvent to all registered listeners.
    /// </summary>
    ///
    /// <param name="type"> Event type</param>
    ///  <param name="data"> The object data </param>
    public void DispatchEvent<T>(string type, T data)
    {
        // Listeners for this call must be registered as Action<GameEvent<T>> with the same T as
        // the dispatch site.
        DispatchEvent(new GameEvent<T>(type, data));
    }

    /// <summary>
    /// Dispatches an Event of type TEvent to all registered listeners.
    /// </summary>
    ///
    /// <param name="type"> Event type</param>
    ///  <param name="first"> The first object data </param>
    ///  <param name="second"> The second object data </param>
    public void DispatchEvent<T, U>(string type, T first, U second)
    {
        // Listeners must take GameEvent<T, U> with T and U in the same order and types as passed
        // here.
        DispatchEvent(new GameEvent<T, U>(type, first, second));
    }

    /// <summary>
    /// Removes all registered listeners for all string types
    /// </summary>
	public void RemoveAllListeners()
    {
        eventListeners.Clear();
    }

    #endregion
}

/// <summary>
/// Event carrying one payload; data defaults to default(T) when omitted.
/// </summary>
public class GameEvent<T> : GameEvent
{
    // User defined event data 
    public T data { get; protected set; }

    public GameEvent(string type, T data = default(T)) : base(type)
    {
        this.data = data;
    }
}

/// <summary>
/// Event carrying two payloads in a fixed first/second order.
/// </summary>
public class GameEvent<T, U> : GameEvent
{
    // User defined event data 
    public T first { get; protected set; }
    public U second { get; protected set; }

    public GameEvent(string type, T first = default(T), U second = default(U)) : base(type)
    {
        this.first = first;
        this.second = second;
    }
}
