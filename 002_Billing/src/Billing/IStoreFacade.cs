namespace Billing
{
	/// <summary>
	/// Go by the return types: GetCallbacks returns the catalogue and GetPurchaseService returns
	/// the transaction manager.
	/// </summary>
	public interface IStoreFacade
	{
		IStoreCallbacks GetRestoreCallbacks();
		IProductCatalog GetCallbacks();
		ITransactionManager GetPurchaseService();
		IStoreErrorHandler GetErrorHandler();
		IScheduler GetProductKind();
		IEventTracker GetDeviceInfo(IDeviceInfo device);
	}
}
