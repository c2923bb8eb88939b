/// <summary>
/// Screen size in pixels, 1280 by 720, as ushort constants.
/// </summary>
enum SCREEN : ushort{
	WIDTH=1280,
	HEIGHT=720
};
