/// <summary>
/// Four storage kinds numbered 0 to 3 in declared order.
/// </summary>
enum STORAGE : int{
	ENV=0,
	QC,
	LOADQC,
	SAVEQC
}
