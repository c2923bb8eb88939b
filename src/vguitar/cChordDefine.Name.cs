using System;

namespace vguitar
{
    partial class cChordDefine
    {
        /// <summary>
        /// Names slot [page, idx] after the fingering in gen: the chord when cChord knows it, the
        /// frets from the low string up otherwise, " ------" when every string is muted. Negative
        /// positions count as muted.
        /// </summary>
        private void getNameChordDefine(cGen gen, int page, int idx)
        {
            cGen g = new cGen();
            string frets = "";
            bool muted = true;
            for (int k = 0; k < (int)GEN.NUM; k++)
            {
                g.tuning[k] = gen.tuning[k];
                g.pos[k] = gen.pos[k] < 0 ? -1 : gen.pos[k];
                muted &= g.pos[k] == -1;
                frets = (g.pos[k] == -1 ? "x" : g.pos[k].ToString()) + " " + frets;
            }
            int c1 = 0, c2 = 0, c3 = 0;
            cChordString cs = new cChordString();
            if (muted)
            {
                name[page, idx] = " ------";
            }
            else if (new cChord().matchChord(g, ref c1, ref c2, ref c3))
            {
                name[page, idx] = " " + cs.get_chord1string(c1) + cs.get_chord2string(c2) + " (" + cs.get_chord3string(c3) + ")";
            }
            else
            {
                name[page, idx] = " " + frets.TrimEnd();
            }
        }
    }
}
