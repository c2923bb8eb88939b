enum BOX : int{
	/// <summary>
	/// Quick-chord pages, and boxes on each page.
	/// </summary>
	PAGE=5,
	NUM=7
}
