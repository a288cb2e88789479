using System.IO;
namespace Billing
{
	public interface IReaderFactory
	{
		/// <summary>
		/// Opens the named text resource.
		/// </summary>
		TextReader OpenReader(string name);
	}
}
