namespace Zalvozo.Data {
	/// <summary>
	///  契約保障
	/// </summary>
	public enum e契約保障 {
	    /// <summary>
	    /// Values start at 1, so default(e契約保障) is 0 and names no member.
	    /// </summary>
	    金銭的保証 = 1,
	    役務的保障 = 2,
	    無し = 3,
	}
}
