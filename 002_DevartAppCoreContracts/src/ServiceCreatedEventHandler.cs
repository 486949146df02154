namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents the delegate that is used for reception of the <see cref="IServiceManager.ServiceCreated"/> event.
    /// </summary>
    public delegate void ServiceCreatedEventHandler(string serviceId, object service);
}
