/// <summary>
/// Display languages numbered from zero; MAX equals their count, two.
/// </summary>
enum LANG : int{
	ENGLISH=0,
	JAPANESE=1,
	MAX
}
