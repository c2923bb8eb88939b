/*
 * Picks the menu's last row and checks how the game closes. In the trial the phase first reaches
 * END_TRIAL and the exit only comes later, from EXIT. The full game exits within 400 frames, still
 * in END_TRIAL.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace vguitar.Tests
{
    public class ExitTests
    {
        static void chooseExit(cPlay p)
        {
            p.press(Keys.Enter);
            // Nine Downs end on the last row in both modes: outside the trial the unlock row is
            // skipped, and the extra Down stops at the end.
            for (int i = 0; i < 9; i++) p.press(Keys.Down);
            p.press(Keys.Z);
        }

        [Fact]
        public void exitRunsTheEndSequenceAndTheTrialShowsItsNoticeFirst()
        {
            using (cPlay p = new cPlay(true))
            {
                chooseExit(p);
                int frames = 0;
                while (p.get<PHASE>("phase") < PHASE.END_TRIAL && frames++ < 400) p.quickFrame();
                Assert.Equal(PHASE.END_TRIAL, p.get<PHASE>("phase"));
                p.frames(1);
                Assert.False(p.exiting());
                while (!p.exiting() && frames++ < 1500) p.quickFrame();
                Assert.True(p.exiting());
                Assert.Equal(PHASE.EXIT, p.get<PHASE>("phase"));
            }
            using (cPlay p = new cPlay(false))
            {
                chooseExit(p);
                int frames = 0;
                while (!p.exiting() && frames++ < 400) p.quickFrame();
                Assert.True(p.exiting());
                Assert.Equal(PHASE.END_TRIAL, p.get<PHASE>("phase"));
            }
        }
    }
}
