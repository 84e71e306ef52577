// Tests of the host's `look` command: it prints what the screen shows, read from the game's components.
using System.IO;
using Host;
using Xunit;

namespace Tests
{
    public class LookTests : EngineTest
    {
        static string Play(string commands, string firstScene)
        {
            var output = new StringWriter();
            Program.Run(new StringReader(commands), output, firstScene);
            return output.ToString();
        }

        [Fact]
        public void LookListsThePlayerWithItsHealthAndTheCrateInTheLevel()
        {
            string shown = Play("right\nlook\n", "Level1");
            Assert.Contains("entity Player(Clone) at (2, 1, 1) health 4", shown);
            Assert.Contains("entity Crate at " + LevelScene.Crate, shown);
            Assert.DoesNotContain("entity Floor", shown);
        }
    }
}
