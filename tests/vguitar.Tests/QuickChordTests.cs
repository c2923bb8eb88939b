/*
 * Goes through the quick-chord slots in a running game. It lists slot names and shows unreadable
 * files as broken, refuses saving in the trial and rejects bad file names. It saves, loads back
 * and deletes a slot. Answers to the name prompts come from standard input and messages are read
 * from captured standard output.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace vguitar.Tests
{
    public class QuickChordTests
    {
        static void answer(string lines)
        {
            // Queues answer lines on standard input for the next prompts the game reads.
            Console.SetIn(new StringReader(lines));
        }

        [Fact]
        public void slotsAreSavedListedLoadedAndDeletedBehindTheTrial()
        {
            StringWriter console = new StringWriter();
            TextWriter was = Console.Out;
            // Output is captured to find the game's messages. It is restored in finally, together
            // with the static trial flag, so later tests start as usual.
            Console.SetOut(console);
            try
            {
                using (cPlay p = new cPlay(true))
                {
                    cQCSave qc = p.get<cQCSave>("QC");
                    int[,,] data = p.get<cChordDefine>("chordDefine").getData();
                    // A two-byte slot file can't be read as a slot, so its name shows as
                    // "**BrokenFile".
                    File.WriteAllBytes(Path.Combine(p.container, "saveqc1"), new byte[] { 0, 0 });
                    // (100, 640) is the quick-chord button; Z opens QC mode.
                    p.cursorTo(100, 640);
                    p.press(Keys.Z);
                    Assert.Equal(MODE.QC, p.get<MODE>("mode"));
                    Assert.Equal("**BrokenFile", qc.getName(1));

                    // trial: A only answers with the trial message
                    answer("0\n");
                    p.press(Keys.Z);
                    p.settle();
                    Assert.Contains("can't be used in the trial", console.ToString());
                    // E followed by Z also writes no saveqc0 in the trial.
                    p.press(Keys.E);
                    p.press(Keys.Z);
                    p.settle();
                    Assert.False(File.Exists(Path.Combine(p.container, "saveqc0")));

                    Guide.SimulateTrialMode = false;
                    // A marked value in the chord data shows whether a later load brings the saved
                    // data back.
                    data[0, 0, 5] = 12;
                    answer("bad/name\n0\n");   // refused, then the keyboard again, cancelled
                    p.press(Keys.Z);
                    p.settle();
                    Assert.True(console.ToString().Contains("Illegal Filename"), console.ToString());
                    Assert.False(File.Exists(Path.Combine(p.container, "saveqc0")));
                    answer("my song\n0\n");
                    p.press(Keys.Z);
                    p.settle();
                    Assert.Equal("my song", qc.getName(0));

                    // The mark is cleared so that Q (load) followed by Z must restore 12 from slot
                    // 0 and return to NORMAL.
                    data[0, 0, 5] = -1;
                    answer("0\n");
                    p.press(Keys.Q);
                    p.press(Keys.Z);
                    p.settle();
                    Assert.Equal(12, data[0, 0, 5]);
                    Assert.Equal(MODE.NORMAL, p.get<MODE>("mode"));

                    // listed again on the next opening; then deleted
                    qc.init();
                    p.cursorTo(100, 640);
                    p.press(Keys.Z);
                    Assert.Equal("my song", qc.getName(0));
                    answer("0\n");
                    // C deletes the slot: the name returns to "*none" and the file is removed.
                    p.press(Keys.C);
                    p.settle();
                    Assert.Equal("*none", qc.getName(0));
                    Assert.False(File.Exists(Path.Combine(p.container, "saveqc0")));

                    // an empty slot file loads as a broken one
                    File.WriteAllBytes(Path.Combine(p.container, "saveqc1"), new byte[0]);
                    p.press(Keys.Down);
                    answer("0\n");
                    p.press(Keys.Q);
                    p.press(Keys.Z);
                    p.settle();
                    Assert.Equal("**BrokenFile", qc.getName(1));
                    Assert.Equal(-1, data[0, 0, 5]);
                    Assert.Equal(MODE.NORMAL, p.get<MODE>("mode"));
                }
            }
            finally
            {
                Console.SetOut(was);
                Guide.SimulateTrialMode = true;
            }
        }
    }
}
