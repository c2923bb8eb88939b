/*
 * Checks the neck (cFlet) both through a running game and on its own. Keys and a placed cursor
 * fret, mute and sound strings. The neck's scroll stays clamped and follows a chord's lowest fret.
 * Cursor hits map to a string and fret.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace vguitar.Tests
{
    public class FletTests
    {
        [Fact]
        public void aFretsAndBMutesTheStringUnderTheCursor()
        {
            using (cPlay p = new cPlay())
            {
                cGen gen = p.get<cGen>("gen");
                // x = 470 and y = 236 land on string 2 in the third fret column, so Z stores 3 in
                // pos[2] and X mutes it with -1.
                p.cursorTo(100 + 50 + 2 * 130 + 60, 156 + 2 * 40);
                p.press(Keys.Z);
                Assert.Equal(3, gen.pos[2]);
                p.press(Keys.X);
                Assert.Equal(-1, gen.pos[2]);
            }
        }

        [Fact]
        public void rtPlaysTheNoteUnderTheCursorAndAStrumVibratesTheStrings()
        {
            using (cPlay p = new cPlay())
            {
                cGen gen = p.get<cGen>("gen");
                cFlet flet = p.get<cFlet>("flet");
                flet.moveR();
                p.cursorTo(100 + 50 + 2 * 130 + 60, 156 + 2 * 40);
                p.hold(Keys.F);
                p.quickFrame();
                // string 2 (G, 19) at the third fret shown, one fret scrolled: 19 + 1 + 3 = 23
                Assert.Equal(2, gen.enable_gen);
                // Reads the cue of the first entry in the audio manager's private activeCues list
                // by reflection.
                Assert.Equal("clean_b2", cPlay.get<Microsoft.Xna.Framework.Audio.Cue>(
                    cPlay.get<System.Collections.IList>(p.get<AudioManager>("audioManager"), "activeCues")[0], "Cue").Name);
                // Muting string 5 first means the strum (T) sets a positive yure only on strings 0
                // to 4.
                gen.pos[5] = -1;
                p.hold(Keys.T);
                p.quickFrame();
                int[] yure = cPlay.get<int[]>(flet, "yure");
                Assert.Equal(new[] { true, true, true, true, true, false }, System.Array.ConvertAll(yure, y => y > 0));
                // hold() with no keys releases everything held.
                p.hold();

                // device 0, the keyboard side, has no triggers or sticks
                cKey key = p.get<cKey>("key");
                Assert.Equal(new[] { 0, 0, 0, 0, 0, 0 }, new[] { key.get_isPushLTrigger(0), key.get_isPushRTrigger(0),
                    key.get_isPushLStickX(0), key.get_isPushLStickY(0), key.get_isPushRStickX(0), key.get_isPushRStickY(0) });
            }
        }

        [Fact]
        public void neckScrollsWithinTheFretsAndShowsAChord()
        {
            cFlet flet = new cFlet(new GameServiceContainer());
            flet.moveL();
            // Scrolling left at 0 stays at 0, and thirty steps right stop at 16.
            Assert.Equal(0, flet.getFlet());
            for (int i = 0; i < 30; i++) flet.moveR();
            Assert.Equal(16, flet.getFlet());

            cGen gen = new cGen();
            gen.pos = new[] { 5, 7, 7, 6, 5, -1 };
            flet.setFletMinPos(gen);
            // With 5 as the lowest fretted note the neck scrolls to 4. Open and muted strings
            // alone leave it there, and a note at 22 is clamped to 16.
            Assert.Equal(4, flet.getFlet());
            gen.pos = new[] { 0, 0, -1, 0, 0, 0 };
            flet.setFletMinPos(gen);
            Assert.Equal(4, flet.getFlet());
            gen.pos = new[] { 22, -1, -1, -1, -1, -1 };
            flet.setFletMinPos(gen);
            Assert.Equal(16, flet.getFlet());

            // the cursor over the nut is the open string, whatever the scroll
            flet.Update(gen, 120, 156 + 5 * 40 + 10);
            Assert.Equal(5, flet.get_posGen());
            Assert.Equal(0, flet.get_posFlet());
            flet.pushA(gen);
            Assert.Equal(0, gen.pos[5]);
            // (50, 200) is off the neck, so onCursor is false and pushB leaves the open string at
            // 0.
            flet.Update(gen, 50, 200);
            Assert.False(flet.onCursor);
            flet.pushB(gen);
            Assert.Equal(0, gen.pos[5]);

            flet.setPentaFlet();
            // At scroll 16, two pentaRight calls in a row can't both succeed. One fret back, the
            // next call does.
            Assert.False(flet.pentaRight() && flet.pentaRight());
            flet.moveL();
            flet.setPentaFlet();
            Assert.True(flet.pentaRight());
        }
    }
}
