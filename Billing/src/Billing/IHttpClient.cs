/*
 * Post and Get take a string dictionary and return untyped objects; CreateRequest yields an
 * IProductSource.
 */
using System.Collections.Generic;
using Unibill.Impl;
namespace Billing
{
	public interface IHttpClient
	{
		object Post(string url, Dictionary<string, string> parameters);
		object Get(string url, Dictionary<string, string> parameters);
		IProductSource CreateRequest();
	}
}
