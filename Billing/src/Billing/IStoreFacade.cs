/*
 * Hands out callbacks, catalog, transaction manager, error handler and scheduler; the event
 * tracker requires an IDeviceInfo argument.
 */
namespace Billing
{
	public interface IStoreFacade
	{
		IStoreCallbacks GetStoreCallbacks();
		IProductCatalog GetProductCatalog();
		ITransactionManager GetTransactionManager();
		IStoreErrorHandler GetErrorHandler();
		IScheduler GetScheduler();
		IEventTracker GetEventTracker(IDeviceInfo device);
	}
}
