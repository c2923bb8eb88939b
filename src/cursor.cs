/// <summary>
/// Eight cursor kinds numbered 0 to 7, with NONE zero.
/// </summary>
enum CURSOR : int{
	NONE=0,
	NORMAL,
	A,
	AB,
	UD,
	LR,
	LRA,
	UDLR
}
