/// <summary>
/// A single int-typed constant, NUM, with the value 11.
/// </summary>
enum PENTA : int{
	NUM=11
}
