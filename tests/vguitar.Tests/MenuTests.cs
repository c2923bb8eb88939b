/*
 * Checks that menu choices take effect when the menu closes and are saved in the settings file. A
 * second game sharing the same folder reads them back. A file too short for the ten values resets
 * the menu instead. A standalone cMenu checks that the unlock row is skipped outside the trial.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace vguitar.Tests
{
    public class MenuTests
    {
        [Fact]
        public void optionsAreAppliedOnClosingSavedAndReadBackOnTheNextStart()
        {
            // Both games get the same folder, so the second one starts from the settings the first
            // one saved.
            string dir = Directory.CreateTempSubdirectory("vguitar").FullName;
            using (cPlay p = new cPlay(false, dir))
            {
                p.press(Keys.Enter);
                Assert.Equal(MODE.MENU, p.get<MODE>("mode"));
                // guitar +1, tuning +1, volume -1, neck +1, R +1, G +1, B +1, language +1
                Keys[] change = { Keys.Right, Keys.Right, Keys.Left, Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Right };
                // Each change is made on its row, then Down moves to the next row.
                foreach (Keys k in change)
                {
                    p.press(k);
                    p.press(Keys.Down);
                }
                // X closes the menu; only then are tuning, instrument, neck, colour and language
                // applied.
                p.press(Keys.X);
                Assert.Equal(MODE.NORMAL, p.get<MODE>("mode"));
                Assert.Equal(new[] { 26, 21, 18, 14, 9, 2 }, p.get<cGen>("gen").tuning);
                Assert.Equal("chorus", cPlay.get<string>(p.get<AudioManager>("audioManager"), "instrument"));
                Assert.Equal(1, cPlay.get<int>(p.get<cFlet>("flet"), "neck"));
                Assert.Equal(new Color(171, 199, 143), p.get<Color>("color2"));
                Assert.Equal(1, p.get<int>("language"));
            }
            using (cPlay p = new cPlay(false, dir))
            {
                // Each saved value is one step from the defaults checked below: volume 7 to 6, R 3
                // to 4, G 4 to 5, B 2 to 3.
                Assert.Equal(new[] { 1, 1, 6, 1, 4, 5, 3, 1, 0, 0 }, p.get<cMenu>("menu").getVal());
                Assert.Equal(1, p.get<int>("language"));
                Assert.Equal(26, p.get<cGen>("gen").tuning[0]);
                p.press(Keys.Enter);
                p.press(Keys.X);
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void aSettingsFileCutShortResetsTheMenuToItsStartingValues()
        {
            string dir = Directory.CreateTempSubdirectory("vguitar").FullName;
            string container;
            using (cPlay first = new cPlay(true, dir)) container = first.container;
            // Makes sure the storage folder exists before the settings file is replaced.
            Directory.CreateDirectory(container);
            // Only three ints are written, fewer than the ten menu values, so the next start can't
            // read a full set.
            using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(container, System.Environment.UserName + "env"))))
            {
                w.Write(2);
                w.Write(3);
                w.Write(1);
            }
            using (cPlay p = new cPlay(true, dir))
            {
                // These are the starting values, and the instrument is back to "clean".
                Assert.Equal(new[] { 0, 0, 7, 0, 3, 4, 2, 0, 0, 0 }, p.get<cMenu>("menu").getVal());
                Assert.Equal("clean", cPlay.get<string>(p.get<AudioManager>("audioManager"), "instrument"));
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void unlockRowIsSkippedOutsideTheTrial()
        {
            cMenu menu = new cMenu(new GameServiceContainer());
            menu.Update(0, 0, false);
            for (int i = 0; i < 7; i++) menu.Down();
            // Outside the trial the eighth Down skips row 8 and lands on 9. Down then fails at the
            // end, and Up skips back to 7.
            Assert.True(menu.Down());
            Assert.Equal(9, menu.getKind());
            Assert.False(menu.Down());
            menu.Up();
            Assert.Equal(7, menu.getKind());
            menu.Update(0, 0, true);
            menu.Down();
            // In the trial row 8 is reachable.
            Assert.Equal(8, menu.getKind());
        }
    }
}
