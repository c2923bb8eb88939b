/*
 * Checks the pentatonic patterns. A pattern is chosen by moving Down from the first entry, and
 * setPenta fills the chosen box into gen.penta as a 6 × 5 grid for tuning 0. The trial allows only
 * the first two patterns and the full list stops at ten.
 */
using Microsoft.Xna.Framework;
using Xunit;

namespace vguitar.Tests
{
    public class PentaTests
    {
        /// <summary>
        /// Returns the grid for pattern number kind: 0 clears it, 1 is major and 6 is the minor
        /// box.
        /// </summary>
        static int[,] marks(int kind, bool trial)
        {
            cPenta penta = new cPenta(new GameServiceContainer());
            penta.Update(0, 0, trial);
            for (int i = 0; i < kind; i++) penta.Down();
            cGen gen = new cGen();
            gen.setTuning(0);
            penta.setPenta(ref gen);
            return gen.penta;
        }

        [Fact]
        public void choosingAPatternMarksItsBox()
        {
            // minor box 1: the familiar 0-3 / 0-2 shape (and the G string's next note), roots on strings 5, 3 and 0
            int[,] minor = {
                { 2, 0, 0, 1, 0 }, { 1, 0, 0, 1, 0 }, { 1, 0, 1, 0, 1 },
                { 1, 0, 2, 0, 0 }, { 1, 0, 1, 0, 0 }, { 2, 0, 0, 1, 0 } };
            Assert.Equal(minor, marks(6, false));
            int[,] major = marks(1, false);
            Assert.Equal(new[] { 2, 0, 1, 0, 1 }, new[] { major[5, 0], major[5, 1], major[5, 2], major[5, 3], major[5, 4] });
            Assert.Equal(new int[6, 5], marks(0, false));
        }

        [Fact]
        public void trialStopsAtTheSecondPatternAndTheListAtTheTenth()
        {
            cPenta penta = new cPenta(new GameServiceContainer());
            penta.Update(0, 0, true);
            // In the trial two Downs succeed and the third fails.
            Assert.True(penta.Down() && penta.Down());
            Assert.False(penta.Down());
            penta.Update(0, 0, false);
            while (penta.Down()) { }
            Assert.Equal(10, penta.getKind());
            // Returning to the trial while at pattern 10 still lets Up move back. A fresh cPenta
            // at the first entry can't go up.
            penta.Update(0, 0, true);
            Assert.True(penta.Up());
            Assert.False(new cPenta(new GameServiceContainer()).Up());
        }
    }
}
