/// <summary>
/// DRAW holds fixed layout numbers; MENU lists ten entries, NUM counting them.
/// </summary>
enum DRAW : int{
	X	= 100,
	Y	= 100,
	W	= 130,
	H	= 312,
	SPAN			= 40,
	YURE_COUNT	= 220
}
enum MENU : int{
	GUITAR=0,
	TUNING,
	VOLUME,
	NECK,
	COLOR_R,
	COLOR_G,
	COLOR_B,
	LANGUAGE,
	TRIAL,
	EXIT,
	NUM
}
