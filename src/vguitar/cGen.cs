/// <summary>
/// Holds six strings' fret positions and tuning. A string's note is its tuning plus its fret, and
/// setTuning must run first. FLET.MAX caps frets at 22.
/// </summary>
enum GEN : int{
	NUM=6
}
enum FLET : int{
	MAX=22
}

namespace vguitar
{
    public class cGen
    {
        /// <summary>
        /// Fret per string: -1 means unplayed and 0 means open. setPos keeps the value within -1 to
        /// 22.
        /// </summary>
        public int[]	pos=new int[(int)GEN.NUM];
        public int[]	tuning=new int[(int)GEN.NUM];
        public bool[]  enable=new bool[(int)GEN.NUM];
        public int     enable_gen=-1;
        public int     enable_flet=-1;
		public int[]	yure=new int[(int)GEN.NUM];
        public int[,]	penta=new int[(int)GEN.NUM, 5];
        public cGen()
        {
		}
		public void setTuning(int kind)
		{
			byte[,] _tuning = new byte[15, (int)GEN.NUM]{
	    	    {28, 23, 19, 14,  9,  4},
	    	    {26, 21, 18, 14,  9,  2},
	    	    {28, 23, 20, 16, 11,  4},
	    	    {26, 23, 19, 14,  7,  2},
	    	    {28, 25, 21, 16,  9,  4},
	    	    {27, 23, 18, 15, 11,  6},
	    	    {27, 22, 18, 13,  8,  3},
	    	    {26, 21, 17, 12,  7,  2},
	    	    {28, 23, 19, 14,  9,  2},
	    	    {26, 21, 19, 14,  9,  2},
	    	    {43, 38, 33, 28,  0,  0},
	    	    {48, 43, 38, 33, 28,  0},
	    	    {48, 43, 38, 33, 28,  0},
	    	    {43, 38, 33, 28, 23,  0},
	    	    {48, 43, 38, 33, 28, 23}
	    	};
    	    // kind selects row 0 to 14 of the table.
    	    for(int st=0; st<(int)GEN.NUM; st++){
    	    	tuning[st] = _tuning[kind, st];
	    	}
		}
		public int pos2note(int str)
		{
    	    int note = tuning[str] + pos[str];
    	    // For example, tuning 4 and pos 3 give 7, while pos -1 gives -1.
    	    if(pos[str]==-1 || note<0){
    	        note = -1;
			}
			return note;
		}
		public int posFlet2note(int str, int flet, int posFlet)
		{
	    	if(posFlet==-1 || str==-1){
	    		return -1;
			}
			// posFlet 0 ignores flet: with tuning 9 and flet 5, posFlet 0 gives 9 but posFlet 2
			// gives 16.
			if(posFlet == 0){
				flet = 0;
			}
			return tuning[str] + flet + posFlet;
		}
		
		public void setPos(int str, int flet)
		{
			if(flet>(int)FLET.MAX || flet<-1){
				return;
			}
			pos[str] = flet;
		}
    }
}
