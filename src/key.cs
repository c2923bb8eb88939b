/// <summary>
/// Numbering restarts at STICK_LEFT=0, so values overlap; MAX is 18.
/// </summary>
enum KEY : byte{
	UP=1, DOWN, LEFT, RIGHT,
	STICK_LEFT=0, STICK_RIGHT, STICK_UP, STICK_DOWN,
	DPAD_LEFT, DPAD_RIGHT, DPAD_UP, DPAD_DOWN, A, B, X, Y,
	LB, RB, SL, SR, START, BACK, MAX, MAXDEV=5
};
