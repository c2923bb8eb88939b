/// <summary>
/// Five METRO settings indexed 0 to 4; MAX equals five.
/// </summary>
enum METRO : int{
	UPPER=0,
	LOWER,
	TEMPO,
	KIND,
	VOLUME,
	MAX
}
