using System;
using System.Collections;
using System.Collections.Generic;

namespace vguitar
{
    /// <summary>
    /// Chord shapes: root chord1 (0..11, C..B), type chord2 (0..23, as cChordString names them) and
    /// voicing chord3 (0 L, 1 M, 2 H) for the tuning in gen.tuning.
    /// </summary>
    class cChord
    {
        // Semitones above the root of each type; index 21 is madd9.
        static readonly int[][] tones = {
            new[]{0,4,7}, new[]{0,3,7}, new[]{0,4,7,9}, new[]{0,3,7,9}, new[]{0,4,7,10}, new[]{0,3,7,10},
            new[]{0,4,7,11}, new[]{0,3,7,11}, new[]{0,3,6,10}, new[]{0,5,7}, new[]{0,5,7,10}, new[]{0,3,6},
            new[]{0,3,6,9}, new[]{0,4,8}, new[]{0,4,7,10,2}, new[]{0,3,7,10,2}, new[]{0,4,7,9,2}, new[]{0,4,8,10,2},
            new[]{0,4,6,10,2}, new[]{0,4,7,10,1}, new[]{0,4,7,10,3}, new[]{0,3,7,2}, new[]{0,3,7,11,2}, new[]{0,3,7,9,2}};

        // A hand covers four frets; a voicing starts at least one hand further up than the last.
        const int SPAN = 4;
        static readonly Dictionary<string, int[]> cache = new Dictionary<string, int[]>();

        public void setPosition(ref cGen gen, int chord1, int chord2, int chord3)
        {
            int[] shape = getShape(gen.tuning, chord1, chord2, chord3);
            for (int i = 0; i < (int)GEN.NUM; i++)
            {
                gen.pos[i] = shape[i];
            }
        }

        /// <summary>
        /// Only the chords rooted on the lowest sounding note are tried, since every shape has its
        /// root in the bass.
        /// </summary>
        public bool matchChord(cGen gen, ref int chord1, ref int chord2, ref int chord3)
        {
            int low = -1;
            for (int i = 0; i < (int)GEN.NUM; i++)
            {
                if (gen.pos[i] >= 0 && (low == -1 || gen.pos2note(i) < gen.pos2note(low))) low = i;
            }
            if (low == -1) return false;
            int root = gen.pos2note(low) % 12;
            for (int type = 0; type < tones.Length; type++)
            {
                for (int v = 0; v < 3; v++)
                {
                    int[] shape = getShape(gen.tuning, root, type, v);
                    int i = 0;
                    while (i < (int)GEN.NUM && shape[i] == gen.pos[i]) i++;
                    if (i == (int)GEN.NUM)
                    {
                        chord1 = root;
                        chord2 = type;
                        chord3 = v;
                        return true;
                    }
                }
            }
            return false;
        }

        static int[] getShape(int[] tuning, int root, int type, int voicing)
        {
            string key = string.Join(",", tuning) + ":" + root + ":" + type + ":" + voicing;
            int[] shape;
            if (cache.TryGetValue(key, out shape)) return shape;

            List<int[]> taken = new List<int[]>();
            int at = 1 - SPAN;
            shape = null;
            for (int v = 0; v <= voicing; v++)
            {
                // The next hand position up; failing that, any window above the last shape's
                // lowest fret; failing that, any other shape on the neck.
                int[] found = find(tuning, root, type, at + SPAN, taken, ref at);
                if (found == null && shape != null) found = find(tuning, root, type, lowest(shape) + 1, taken, ref at);
                if (found == null && shape != null) found = find(tuning, root, type, 1, taken, ref at);
                if (found == null) break;
                taken.Add(found);
                shape = found;
            }
            if (shape == null)
            {
                shape = new int[] { -1, -1, -1, -1, -1, -1 };
            }
            cache[key] = shape;
            return shape;
        }

        static int[] find(int[] tuning, int root, int type, int from, List<int[]> taken, ref int at)
        {
            for (int s = from; s + SPAN - 1 <= (int)FLET.MAX; s++)
            {
                int[] found = bestInWindow(tuning, root, tones[type], s);
                if (found != null && !taken.Exists(t => ((IStructuralEquatable)t).Equals(found, StructuralComparisons.StructuralEqualityComparer)))
                {
                    at = s;
                    return found;
                }
            }
            return null;
        }

        static int lowest(int[] shape)
        {
            int min = (int)FLET.MAX;
            foreach (int f in shape)
            {
                if (f > 0 && f < min) min = f;
            }
            return min;
        }

        /// <summary>
        /// The best shape with frets from s to s+3 (and open strings in the first window): the
        /// lowest bass string that can sound the root, then every tone of the chord (the perfect
        /// fifth may be left out), most strings sounding, fewest gaps, lowest frets, and no more
        /// than three fingers above the lowest fret (the barre).
        /// </summary>
        static int[] bestInWindow(int[] tuning, int root, int[] chord, int s)
        {
            for (int omitFifth = 0; omitFifth < 2; omitFifth++)
            {
                for (int bass = 5; bass >= 2; bass--)
                {
                    int[] best = null;
                    long bestScore = long.MinValue;
                    int[] pos = new int[(int)GEN.NUM];
                    for (int i = bass + 1; i < (int)GEN.NUM; i++) pos[i] = -1;
                    foreach (int f in frets(s))
                    {
                        if ((tuning[bass] + f) % 12 != root) continue;
                        pos[bass] = f;
                        search(tuning, root, chord, s, omitFifth == 1, pos, bass - 1, tuning[bass] + f, ref best, ref bestScore);
                    }
                    if (best != null) return best;
                }
            }
            return null;
        }

        static IEnumerable<int> frets(int s)
        {
            if (s == 1) yield return 0;
            for (int f = s; f < s + SPAN; f++) yield return f;
        }

        static void search(int[] tuning, int root, int[] chord, int s, bool omitFifth, int[] pos, int str, int bassNote,
            ref int[] best, ref long bestScore)
        {
            if (str < 0)
            {
                long score = score_(tuning, root, chord, omitFifth, pos);
                if (score > bestScore)
                {
                    bestScore = score;
                    best = (int[])pos.Clone();
                }
                return;
            }
            foreach (int f in frets(s))
            {
                // nothing sounds below the root in the bass
                if (tuning[str] + f < bassNote || Array.IndexOf(chord, ((tuning[str] + f) % 12 - root + 12) % 12) < 0) continue;
                pos[str] = f;
                search(tuning, root, chord, s, omitFifth, pos, str - 1, bassNote, ref best, ref bestScore);
            }
            pos[str] = -1;
            search(tuning, root, chord, s, omitFifth, pos, str - 1, bassNote, ref best, ref bestScore);
        }

        /// <summary>long.MinValue for a shape that is not the chord or not playable.</summary>
        static long score_(int[] tuning, int root, int[] chord, bool omitFifth, int[] pos)
        {
            int have = 0, sounding = 0, gaps = 0, sum = 0, min = int.MaxValue, first = -1, last = -1;
            for (int i = 0; i < (int)GEN.NUM; i++)
            {
                if (pos[i] < 0) continue;
                have |= 1 << ((tuning[i] + pos[i] - root + 120) % 12);
                sounding++;
                sum += pos[i];
                if (pos[i] > 0 && pos[i] < min) min = pos[i];
                if (first == -1) first = i;
                last = i;
            }
            int fingers = 0;
            for (int i = 0; i < (int)GEN.NUM; i++)
            {
                if (pos[i] > min) fingers++;
                if (pos[i] < 0 && i > first && i < last) gaps++;
            }
            foreach (int t in chord)
            {
                if ((have & (1 << t)) == 0 && !(omitFifth && t == 7)) return long.MinValue;
            }
            if (fingers > 3 || sounding < 3) return long.MinValue;
            return sounding * 10000L - gaps * 1000L - sum;
        }
    }
}
