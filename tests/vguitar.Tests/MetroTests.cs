/*
 * Checks the metronome panel and the tap tempo. Keys change beats, note value, tempo and tone. The
 * click interval and the cues played follow those values, and Z starts and stops the clicks. On a
 * standalone cMetro, four evenly spaced taps set the tempo for the chosen note value.
 */
using System;
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace vguitar.Tests
{
    public class MetroTests
    {
        [Fact]
        public void panelValuesDriveTheClicks()
        {
            using (cPlay p = new cPlay())
            {
                cMetroCount count = p.get<cMetroCount>("metroCount");
                AudioManager am = p.get<AudioManager>("audioManager");
                p.press(Keys.Back);
                Assert.Equal(MODE.METRO, p.get<MODE>("mode"));
                // beats 4 -> 3, note value quarter -> eighth, tempo 120 -> 121, tone drums -> digital
                p.press(Keys.Down);
                p.press(Keys.Right);
                p.press(Keys.Up);
                p.press(Keys.Right);
                p.press(Keys.Up);
                p.press(Keys.Right);
                p.press(Keys.Down);
                Assert.Equal((3, 8, 121, 1), (count.Upper, count.Lower, count.Tempo, count.Kind));
                // One eighth at 121 is half a quarter beat: 60000 / 121 / 2 ≈ 247.93 ms, checked
                // to six decimals.
                Assert.Equal(60000.0 / 121 / 2, cPlay.get<double>(count, "interval"), 6);

                // Z held for a single frame starts the clicks; hold() releases it.
                p.hold(Keys.Z);
                p.quickFrame();
                p.hold();
                Assert.True(count.isPlay());
                string first = null, other = null;
                var start = DateTime.Now;
                // Runs for one second of wall-clock time, about four clicks at 248 ms, and records
                // the names of the cues playing under idx 254 and 253.
                while ((DateTime.Now - start).TotalMilliseconds < 1000)
                {
                    p.quickFrame();
                    foreach (object c in cPlay.get<IList>(am, "activeCues"))
                    {
                        int idx = cPlay.get<int>(c, "idx");
                        if (idx == 254) first = cPlay.get<Cue>(c, "Cue").Name;
                        if (idx == 253) other = cPlay.get<Cue>(c, "Cue").Name;
                    }
                    // With three beats a bar the beat counter must stay within 0 to 2.
                    Assert.InRange(cPlay.get<int>(count, "count"), 0, 2);
                }
                Assert.Equal(("se_metro_d1", "se_metro_d2"), (first, other));
                p.press(Keys.Z);
                Assert.False(count.isPlay());
                p.press(Keys.X);
                Assert.Equal(MODE.NORMAL, p.get<MODE>("mode"));
            }
        }

        [Fact]
        public void fourTapsSetTheTempoForTheNoteValue()
        {
            cMetro metro = new cMetro(new GameServiceContainer());
            metro.right();
            metro.Up();
            metro.getValue()[2] = 90;
            // eighth notes 250 ms apart are quarter notes at 120
            for (int i = 0; i < 3; i++)
                metro.tap1(new GameTime(TimeSpan.FromMilliseconds(1000 + 250 * i), TimeSpan.Zero));
            // Three taps are not enough, so the tempo set by hand (90) stays.
            Assert.Equal(90, metro.getValue()[2]);
            // Taps at 1000, 1250, 1500 and 1750 ms are 250 ms apart. As eighths that gives a 500
            // ms quarter, so 60000 / 500 = 120.
            metro.tap1(new GameTime(TimeSpan.FromMilliseconds(1750), TimeSpan.Zero));
            Assert.Equal(120, metro.getValue()[2]);
        }
    }
}
