namespace VALVINOR.OPC.Monitor.Auxiliaries
{
    /// <summary>
    /// Delegate for adding a message to the server.
    /// </summary>
    public delegate void MessageAddedEventHandler(object sender, MessageAddedEventArgs e);

    /// <summary>
    /// Delegate for changing an existing server.
    /// </summary>
    public delegate void ServerChangedEventHandler(object sender, ServerChangedEventArgs e);

    /// <summary>
    /// Delegate for changing an existing item.
    /// </summary>
    public delegate void ItemChangedEventHandler(object sender, ItemChangedEventArgs e);

    /// <summary>
    /// Delegate for changing an existing property.
    /// </summary>
    public delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e);

    public delegate void EventNotificationEventHandler(object sender, EventNotificationEventArgs e);
}
