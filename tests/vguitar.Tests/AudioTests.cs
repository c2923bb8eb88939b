/*
 * Drives a running game through cPlay and reads AudioManager's private fields by name to check the
 * sound banks and effects. Each bank must report its instrument name, play notes, and dispose a
 * cue that a new note on the same channel replaces. Effects use channels 255, 254 and 253, and
 * cues that have gone silent must leave activeCues for cuePool.
 */
using System.Collections;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace vguitar.Tests
{
    public class AudioTests
    {
        /// <summary>
        /// Finds the active cue on channel idx, or null if that channel plays nothing.
        /// </summary>
        static Cue cue(AudioManager am, int idx)
        {
            foreach (object c in cPlay.get<IList>(am, "activeCues"))
                if (cPlay.get<int>(c, "idx") == idx) return cPlay.get<Cue>(c, "Cue");
            return null;
        }

        [Fact]
        public void everyBankLoadsAndNotesAndEffectsPlay()
        {
            using (cPlay p = new cPlay())
            {
                AudioManager am = p.get<AudioManager>("audioManager");
                cSound sound = p.get<cSound>("sound");
                string[] kinds = { "clean", "chorus", "jazz", "jazzc", "crunch", "heavy", "tremolo", "acoustic" };
                // The banks are set in descending order, so bank 0 is the one left in use for the
                // effects below.
                for (int k = 7; k >= 0; k--)
                {
                    am.bankSet(k);
                    Assert.Equal(kinds[k], cPlay.get<string>(am, "instrument"));
                    sound.play(am, 2, 0);
                    sound.play(am, 53, 1);
                    Assert.Equal(kinds[k] + "_d1", cue(am, 0).Name);
                    Assert.True(cue(am, 1).IsPlaying);
                    // Playing again on channel 1 must dispose the cue that was already there.
                    Cue replaced = cue(am, 1);
                    sound.play(am, 53, 1);
                    Assert.True(replaced.IsDisposed);
                }
                sound.se_select(am);
                Assert.Equal("se_select", cue(am, 255).Name);
                sound.se_guitar(am, "se_gt_heavy");
                Assert.True(cue(am, 255).IsPlaying);
                for (int kind = 0; kind < 3; kind++)
                {
                    sound.se_metro(am, kind, 0);
                    sound.se_metro(am, kind, 1);
                    Assert.True(cue(am, 254).IsPlaying && cue(am, 253).IsPlaying);
                }
                Assert.Equal("se_metro_a2", cue(am, 253).Name);

                // Silent waves end, and Update recycles their cues.
                System.Threading.Thread.Sleep(400);
                p.frames(2);
                Assert.Empty(cPlay.get<IList>(am, "activeCues"));
                Assert.NotEmpty(cPlay.get<ICollection>(am, "cuePool"));
            }
        }
    }
}
