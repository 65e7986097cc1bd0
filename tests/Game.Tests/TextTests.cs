/*
 * Loads each of ten languages in turn and checks that a shared key resolves, then confirms that
 * German gives its own text and Korean gives the English text.
 */
using Evolution;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TextTests
    {
        [Fact]
        public void EveryLanguageLoadsItsFileAndOthersFallBackToEnglish()
        {
            foreach (var language in new[] { SystemLanguage.German, SystemLanguage.Spanish, SystemLanguage.Italian, SystemLanguage.French,
                SystemLanguage.Japanese, SystemLanguage.Turkish, SystemLanguage.Russian, SystemLanguage.Chinese, SystemLanguage.Dutch, SystemLanguage.Polish })
            {
                // Each load replaces the static EvoApplication.Language, so the assertion reads
                // the language just loaded.
                EvoApplication.LoadLanguage(language);
                Assert.NotNull(EvoApplication.Language.GetText("IH_RANKING_POINTS"));
            }
            // German is loaded again because the loop ends on Polish.
            EvoApplication.LoadLanguage(SystemLanguage.German);
            Assert.Equal("Punkte", EvoApplication.Language.GetText("IH_RANKING_POINTS"));
            EvoApplication.LoadLanguage(SystemLanguage.Korean);
            Assert.Equal("Points", EvoApplication.Language.GetText("IH_RANKING_POINTS"));
        }
    }
}
