/*
 * Writes two CRLF-separated lines to a temporary file and checks that FileReader.readAILines
 * returns one array per line, split into fields at each ']'.
 */
using System.IO;
using Xunit;

public class FileReaderTests
{
	[Fact]
	public void ReadsAILinesSplitOnCrlfAndFieldsOnBracket()
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, "AI0]Emotion(0,0,0,1)]Say(1,0)\r\nAI1]Wait(2)");
		string[][] lines = FileReader.readAILines(file);
		File.Delete(file);
		Assert.Equal(2, lines.Length);
		Assert.Equal(new[] { "AI0", "Emotion(0,0,0,1)", "Say(1,0)" }, lines[0]);
		Assert.Equal(new[] { "AI1", "Wait(2)" }, lines[1]);
	}
}
