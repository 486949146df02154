namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// This method is used to instantiate services.
    /// </summary>
    /// <param name="serviceId">The identifier of the service to create.</param>
    public delegate object CreateServiceDelegate(string serviceId);
}
