/// <summary>
/// Nine modes numbered NONE=0 through MENU=8 in declared order.
/// </summary>
enum MODE : int{
	NONE=0,
	NORMAL,
	CHORD1,
	CHORD2,
	PENTA,
	TAB,
	QC,
	METRO,
	MENU
}
