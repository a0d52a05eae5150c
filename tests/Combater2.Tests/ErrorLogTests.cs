using System.IO;
using Xunit;

namespace Combater2.Tests
{
    public class ErrorLogTests
    {
        [Fact]
        public void ExceptionInAHandlerIsWrittenToTheErrorLog()
        {
            string log = Path.Combine(Path.GetDirectoryName(typeof(PluginCore).Assembly.Location), "errorLog.txt");
            // Deleted first, so the check below cannot pass on a log left by an earlier run.
            File.Delete(log);
            Plugin plugin = new Plugin();
            plugin.Read();

            // nothing is queued to split: the chat handler fails, logs, and the line is still shown
            plugin.Decal.Chat(0, "You split the lead pea into 5 lead scarabs.");
            Assert.Equal("[0] You split the lead pea into 5 lead scarabs.\n", plugin.Read());
            // The handler's name in the log shows where the exception came from.
            Assert.Contains("PluginCore_ChatBoxMessage", File.ReadAllText(log));
        }
    }
}
