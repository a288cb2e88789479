/*
 * Registers and removes listeners of two shapes, Action<string> or a plain Action, plus an
 * Initialize step.
 */
using System;
namespace Billing
{
	public interface ICallbackRegistry
	{
		void AddListener(Action<string> listener);
		void RemoveListener(Action<string> listener);
		void AddListener(Action listener);
		void RemoveListener(Action listener);
		void Initialize();
	}
}
