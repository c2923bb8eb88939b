/*
 * Checks cChord on its own and through the game. One test presses keys and expects the neck to
 * take the root-1 chord shape, report a match and scroll to it. A second sweeps all 12 roots, 24
 * types and 3 voicings in two tunings: each shape must sound only chord tones with the root lowest
 * within a four-fret span, and matchChord must name it again. A third stores, recalls and names a
 * fingering in cChordDefine.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace vguitar.Tests
{
    public class ChordTests
    {
        /// <summary>
        /// The same table as cChord's, indexed by chord type, holding the semitones above the root.
        /// </summary>
        static readonly int[][] tones = {
            new[]{0,4,7}, new[]{0,3,7}, new[]{0,4,7,9}, new[]{0,3,7,9}, new[]{0,4,7,10}, new[]{0,3,7,10},
            new[]{0,4,7,11}, new[]{0,3,7,11}, new[]{0,3,6,10}, new[]{0,5,7}, new[]{0,5,7,10}, new[]{0,3,6},
            new[]{0,3,6,9}, new[]{0,4,8}, new[]{0,4,7,10,2}, new[]{0,3,7,10,2}, new[]{0,4,7,9,2}, new[]{0,4,8,10,2},
            new[]{0,4,6,10,2}, new[]{0,4,7,10,1}, new[]{0,4,7,10,3}, new[]{0,3,7,2}, new[]{0,3,7,11,2}, new[]{0,3,7,9,2}};

        [Fact]
        public void xOpensTheRootWindowAndTheNeckShowsThatChord()
        {
            using (cPlay p = new cPlay())
            {
                cGen gen = p.get<cGen>("gen");
                // Keys are held for one frame and then released before the result is read.
                p.hold(Keys.C, Keys.Down);
                p.quickFrame();
                p.hold();
                p.quickFrame();
                cGen expect = new cGen();
                expect.setTuning(0);
                new cChord().setPosition(ref expect, 1, 0, 0);
                Assert.Equal(expect.pos, gen.pos);
                Assert.True(p.get<cChord_select>("chordSelect").getMatch());
                // The scroll must equal the lowest fretted fret minus one.
                Assert.Equal(Array.FindAll(gen.pos, f => f > 0).Min() - 1, p.get<cFlet>("flet").getFlet());
            }
        }

        [Theory]
        [InlineData(0)]
        [InlineData(3)]
        public void everyChordIsRecognisedAgainAndSoundsOnlyItsNotes(int tuning)
        {
            cChord chord = new cChord();
            cGen gen = new cGen();
            gen.setTuning(tuning);
            for (int c1 = 0; c1 < 12; c1++)
                for (int c2 = 0; c2 < 24; c2++)
                    for (int c3 = 0; c3 < 3; c3++)
                    {
                        chord.setPosition(ref gen, c1, c2, c3);
                        // 99 is above any fret, so the first fretted string sets fmin.
                        int low = -1, fmin = 99, fmax = 0;
                        for (int i = 0; i < 6; i++)
                        {
                            // A muted string must be exactly -1.
                            if (gen.pos[i] < 0) { Assert.Equal(-1, gen.pos[i]); continue; }
                            Assert.Contains((gen.pos2note(i) - c1 + 120) % 12, tones[c2]);
                            if (low == -1 || gen.pos2note(i) < gen.pos2note(low)) low = i;
                            if (gen.pos[i] > 0) { fmin = Math.Min(fmin, gen.pos[i]); fmax = Math.Max(fmax, gen.pos[i]); }
                        }
                        Assert.Equal(c1, gen.pos2note(low) % 12);
                        // fmax 0 means that only open strings sound; otherwise the fretted frets
                        // must fit in four.
                        Assert.True(fmax <= (int)FLET.MAX && (fmax == 0 || fmax - fmin < 4));
                        int d1 = -1, d2 = -1, d3 = -1;
                        Assert.True(chord.matchChord(gen, ref d1, ref d2, ref d3));
                        // Root and type must come back unchanged, but the voicing may not.
                        Assert.Equal((c1, c2), (d1, d2));
                        // where a tuning has fewer distinct voicings, the first with this shape answers
                        int[] shape = (int[])gen.pos.Clone();
                        chord.setPosition(ref gen, d1, d2, d3);
                        // The returned voicing must be no higher and must give the very same
                        // shape.
                        Assert.True(d3 <= c3 && shape.SequenceEqual(gen.pos));
                    }
            // With every string muted, matchChord finds no lowest note and returns false.
            gen.pos = new[] { -1, -1, -1, -1, -1, -1 };
            int e1 = 0, e2 = 0, e3 = 0;
            Assert.False(chord.matchChord(gen, ref e1, ref e2, ref e3));
        }

        [Fact]
        public void quickChordStoresRecallsAndNamesTheNecksFingering()
        {
            cChordDefine def = new cChordDefine(new GameServiceContainer());
            cGen gen = new cGen();
            gen.setTuning(0);
            // Type 5 is the minor seventh {0,3,7,10}, so root 9 is expected back as "Am7".
            new cChord().setPosition(ref gen, 9, 5, 0);
            int[] shape = (int[])gen.pos.Clone();
            // These cursor coordinates select slot [0, 1], where pushA stores the neck's
            // fingering.
            def.Update(gen, 250, 420 + 37 + 10);
            def.pushA(gen);
            string[,] name = cPlay.get<string[,]>(def, "name");
            Assert.Equal(" Am7 (L)", name[0, 1]);

            gen.pos = new[] { -1, -1, -1, -1, -1, -1 };
            def.Down();
            def.Down();
            def.def2pos(ref gen);
            Assert.Equal(shape, gen.pos);

            // a muted slot stays muted and nameless, in any tuning; an unknown shape shows its frets
            gen.setTuning(8);
            def.setNameAll(gen);
            Assert.Equal(" ------", name[0, 0]);
            Assert.Equal(" ------", name[4, 6]);
            gen.setTuning(0);
            gen.pos = new[] { 1, 0, -1, -1, -1, -1 };
            def.pushA(gen);
            // The name lists frets from string 5 down to string 0, so {1, 0, -1, ...} reads "x x x
            // x 0 1".
            Assert.Equal(" x x x x 0 1", name[0, 1]);
        }
    }
}
