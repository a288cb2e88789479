/*
 * Holds fixed format strings, each returned by its own static getter. Getters whose text carries
 * {0} or {1} expect the caller to pass that many arguments through string.Format. The others are
 * used as plain keys.
 */
namespace App.Billing {
	/// <summary>
	/// Stand-in for the plug-in's hidden string table: each getter returns its neutral key "sN",
	/// followed by a " {0}", " {1}" placeholder for each argument that its caller formats into it.
	/// GetString59 is read as a list, so it returns an empty one. The shipped inventory and the
	/// tests use these keys.
	/// </summary>
	public static class BillingStrings {
		/// <summary>
		/// Product uses this text as the dictionary key under which a product's kind is stored and
		/// read.
		/// </summary>
		public static string GetString9() { return "s9"; }
		public static string GetString42() { return "s42"; }
		/// <summary>
		/// Carries one {0} placeholder, so string.Format with no argument would throw
		/// FormatException.
		/// </summary>
		public static string GetString43() { return "s43"; }
		public static string GetString44() { return "s44"; }
		public static string GetString45() { return "s45"; }
		public static string GetString46() { return "s46"; }
		public static string GetString47() { return "s47"; }
		public static string GetString48() { return "s48"; }
		public static string GetString49() { return "s49"; }
		public static string GetString50() { return "s50"; }
		public static string GetString51() { return "s51"; }
		/// <summary>
		/// Carries two placeholders, {0} and {1}, so it needs two arguments.
		/// </summary>
		public static string GetString52() { return "s52"; }
		public static string GetString53() { return "s53 {0}"; }
		public static string GetString54() { return "s54 {0}"; }
		public static string GetString55() { return "s55"; }
		public static string GetString56() { return "s56"; }
		public static string GetString57() { return "s57"; }
		public static string GetString58() { return "s58"; }
		/// <summary>
		/// "[]" is a JSON array, so ProductFieldReader.ParseList turns it into a List&lt;object&gt;
		/// with zero items.
		/// </summary>
		public static string GetString59() { return "[]"; }
		/// <summary>
		/// Like GetString53, this has a single {0} slot to fill.
		/// </summary>
		public static string GetString60() { return "s60 {0}"; }
		public static string GetString61() { return "s61 {0}"; }
		public static string GetString62() { return "s62 {0} {1}"; }
		public static string GetString63() { return "s63"; }
		public static string GetString64() { return "s64"; }
		public static string GetString65() { return "s65"; }
		/// <summary>
		/// One argument fills {0}.
		/// </summary>
		public static string GetString66() { return "s66"; }
		public static string GetString67() { return "s67"; }
		public static string GetString68() { return "s68"; }
		public static string GetString69() { return "s69"; }
		public static string GetString70() { return "s70"; }
		public static string GetString71() { return "s71"; }
		public static string GetString72() { return "s72"; }
		public static string GetString73() { return "s73"; }
		public static string GetString74() { return "s74"; }
		public static string GetString75() { return "s75"; }
		public static string GetString76() { return "s76 {0}"; }
		public static string GetString77() { return "s77"; }
		public static string GetString78() { return "s78"; }
		public static string GetString79() { return "s79"; }
		public static string GetString80() { return "s80"; }
		public static string GetString81() { return "s81"; }
		public static string GetString82() { return "s82"; }
		public static string GetString83() { return "s83"; }
		public static string GetString84() { return "s84"; }
		public static string GetString143() { return "s143"; }
		/// <summary>
		/// One argument fills {0}; the neighbouring getters take none.
		/// </summary>
		public static string GetString144() { return "s144 {0}"; }
		public static string GetString145() { return "s145"; }
	}
}
