/*
 * Checks the tab column (cTab). Holding A (Z) on a row enters TAB mode, and Up or Down with it
 * steps that string's fret. The chord match follows the frets. The fret stays within -1 (muted)
 * and 22.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace vguitar.Tests
{
    public class TabTests
    {
        [Fact]
        public void holdingAOnATabRowStepsItsFretAndNamesTheChord()
        {
            using (cPlay p = new cPlay())
            {
                cGen gen = p.get<cGen>("gen");
                gen.pos = new[] { 0, 1, 0, 2, 2, -1 };   // C major but the bass (x32010)
                // y = 320 is the row of string 4 (the first row is at 160), in the tab column at x
                // = 1040.
                p.cursorTo(1040, 100 + 40 + 4 * 40 + 20);
                p.hold(Keys.Z);
                p.quickFrame();
                Assert.Equal(MODE.TAB, p.get<MODE>("mode"));
                p.hold(Keys.Z, Keys.Up);
                p.quickFrame();
                // One Up raises string 4 from 2 to 3, completing the C major shape, so the chord
                // is matched.
                Assert.Equal(new[] { 0, 1, 0, 2, 3, -1 }, gen.pos);
                Assert.True(p.get<cChord_select>("chordSelect").getMatch());
                p.hold(Keys.Z, Keys.Down);
                p.quickFrame();
                Assert.Equal(2, gen.pos[4]);
                Assert.False(p.get<cChord_select>("chordSelect").getMatch());
                p.hold();
            }
        }

        [Fact]
        public void fretStaysWithinMinusOneAndTwentyTwo()
        {
            cTab tab = new cTab(new GameServiceContainer());
            cGen gen = new cGen();
            tab.Update(1040, 100 + 40 + 20);
            Assert.True(tab.onCursor);
            gen.pos[0] = 21;
            // Up from 21 reaches 22 and reports a change, then fails at 22. Down from 0 reaches
            // -1, then fails.
            Assert.True(tab.Up(ref gen));
            Assert.False(tab.Up(ref gen));
            Assert.Equal(22, gen.pos[0]);
            gen.pos[0] = 0;
            Assert.True(tab.Down(ref gen));
            Assert.False(tab.Down(ref gen));
            Assert.Equal(-1, gen.pos[0]);
            // y = 90 is above the first row, so the cursor is off the tab.
            tab.Update(1040, 90);
            Assert.False(tab.onCursor);
        }
    }
}
