/*
 * Begins with a request and device; the commit, rollback and record methods with a transaction id
 * differ from Commit, Rollback and Flush, which take none.
 */
using Unibill.Impl;
namespace Billing
{
	public interface ITransactionManager
	{
		void BeginTransaction(TransactionRequest request, IDeviceInfo device);
		bool IsActive();
		void CommitTransaction(string transactionId);
		void RollbackTransaction(string transactionId);
		void RecordTransaction(string transactionId);
		void Commit();
		void Rollback();
		void Flush();
	}
}
