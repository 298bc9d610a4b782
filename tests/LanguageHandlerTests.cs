/*
 * Checks LanguageHandler lookups against a Danish translation file of key;value lines, headed by a
 * # line. The constructor writes that file into the Translation folder under the config path.
 * xUnit makes a new instance for each test, so the file is rewritten before every test. The class
 * runs in the "server" collection and so shares that collection's fixture and config folder. A
 * missing key, a missing language file or an empty value all fall back to the given English text.
 */
using shortcut._Handlers;
using System;
using System.IO;
using Xunit;

namespace tests
{
    [Collection("server")]
    public class LanguageHandlerTests
    {
        private readonly LanguageHandler lh = new LanguageHandler();

        public LanguageHandlerTests()
        {
            string folder = Path.Combine(ConfigHandler.ConfigPath(), "Translation");
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, "Danish.txt"), new[]
            {
                "# Danish language file",
                "LanguageError1;Oversaettelsesfilen findes allerede",
                "Empty;",
            });
        }

        [Fact]
        public void A_line_is_found_by_key_and_language_whatever_their_case()
        {
            // The file is named Danish.txt, while this call passes "DANISH" and the key in lower
            // case.
            Assert.Equal("Oversaettelsesfilen findes allerede", lh.getTranslation("DANISH", "languageerror1", "The translation file already exists"));
        }

        [Fact]
        public void A_missing_key_language_or_value_gives_the_english_text()
        {
            Assert.Equal("Login", lh.getTranslation("danish", "LoginButton", "Login"));
            Assert.Equal("Login", lh.getTranslation("swedish", "LanguageError1", "Login"));
            Assert.Equal("Login", lh.getTranslation("danish", "Empty", "Login"));
        }

        [Fact]
        public void Language_names_convert_both_ways()
        {
            string fullName = lh.convertThreeLetterNameToFullName("dan");

            Assert.StartsWith("Danish", fullName);
            Assert.Equal("dan", lh.convertFullNameToThreeLetterName(fullName));
            Assert.Throws<ArgumentException>(() => lh.convertThreeLetterNameToFullName("da"));
        }
    }
}
