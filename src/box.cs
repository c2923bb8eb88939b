enum BOX : int{
	/// <summary>
	/// Boxes per page and in total.
	/// </summary>
	PAGE=5,
	NUM=7
}
