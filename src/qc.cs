/// <summary>
/// QCFILE.VERSION is 0 and QCSAVE.NUM is 50, both constants.
/// </summary>
enum QCFILE : int{
	VERSION=0
}
enum QCSAVE : int{
	NUM=50
}
