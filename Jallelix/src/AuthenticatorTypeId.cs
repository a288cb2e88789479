namespace Jallelix {
	/// <summary>
	/// One byte on the wire.
	/// </summary>
	public enum AuthenticatorTypeId : byte {
		Google,
	}
}
