/*
 * Product kinds valued by declaration order: Consumable is 0, FreeAlt is 7.
 */
namespace Billing
{
	public enum ProductKind
	{
		Consumable,
		ConsumableAlt,
		NonConsumable,
		NonConsumableAlt,
		Subscription,
		SubscriptionAlt,
		Free,
		FreeAlt
	}
}
