/*
 * Checks that construction runs the game to the main screen in NORMAL mode. By then the settings
 * file has been written and the background loaded. The title has faded out sixty frames later.
 */
using Xunit;

namespace vguitar.Tests
{
    public class StartTests
    {
        [Fact]
        public void gameStartsAndReachesTheMainScreen()
        {
            using (cPlay p = new cPlay())
            {
                Assert.Equal(PHASE.MAIN, p.get<PHASE>("phase"));
                Assert.Equal(MODE.NORMAL, p.get<MODE>("mode"));
                Assert.NotNull(p.get<object>("tex_back"));
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(p.container, System.Environment.UserName + "env")));
                p.frames(60);
                // A title colour with alpha 0 means it has fully faded after those sixty frames.
                Assert.Equal(0, p.get<Microsoft.Xna.Framework.Color>("colorTitle").A);
            }
        }
    }
}
