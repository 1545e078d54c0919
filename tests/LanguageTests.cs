/*
 * Checks that a text key resolves to its English string through GameLanguage.
 */
using Xunit;

public class LanguageTests : GameTest
{
    [Fact]
    public void TextsComeFromTheEnglishFile()
    {
        Assert.Equal("Best Score", GameLanguage.getText("SSBestScore"));
    }
}
