/*
 * Checks two pieces of global state kept on disk: KeyLogic's registration and AppSettings'
 * settings.xml. Both use real per-user folders. KeyLogicTests expects no reg.txt to exist and
 * deletes the one it writes. AppSettingsTests moves any existing settings.xml aside in its
 * constructor and writes it back in Dispose.
 */
using System;
using System.IO;
using DALogic;
using InformationManagerLogic;
using Xunit;

namespace LogicJobs.Tests
{
    /// <summary>
    /// Registration as the program checks it: no key is made here, so the program stays
    /// unregistered.
    /// </summary>
    public class KeyLogicTests
    {
        /// <summary>
        /// Both tests first assert that this file is absent, so they only pass on a machine where
        /// the program was never registered.
        /// </summary>
        private static readonly string RegFile = Path.Combine(GlobalFunctions.GetAppDataPath("DA-HelpCreator"), "reg.txt");

        [Fact]
        public void UnregisteredByDefaultAndAWrongKeyIsRefused()
        {
            Assert.False(File.Exists(RegFile));
            KeyLogic logic = KeyLogic.GetInstance();
            Assert.False(logic.IsRegistered());
            // While unregistered, the test-version HTML carries the
            // KeyLogic_CreatedWithHelpCreator text, and the user name is the
            // UnregisteredTestVersion text.
            Assert.Contains(LogicRes.KeyLogic_CreatedWithHelpCreator, logic.GetTestVersionHtml());
            Assert.Equal(CommonRes.UnregisteredTestVersion, logic.GetUserName());

            // A wrong key returns false, and no file is written.
            Assert.False(logic.Register("Tester", "1-2-3"));
            Assert.False(logic.IsRegistered());
            Assert.False(File.Exists(RegFile));
        }

        [Fact]
        public void ARegistrationFileWithAWrongKeyDoesNotRegister()
        {
            Assert.False(File.Exists(RegFile));
            try
            {
                // A name and key on disk are not enough by themselves: IsRegistered still returns
                // false for this key.
                File.WriteAllLines(RegFile, new[] { "Tester", "1-2-3" });
                Assert.False(KeyLogic.GetInstance().IsRegistered());
                Assert.Equal(CommonRes.UnregisteredTestVersion, KeyLogic.GetInstance().GetUserName());
            }
            finally
            {
                // The finally deletes the file even when an assertion fails, so the other test
                // still finds no file.
                File.Delete(RegFile);
            }
        }
    }

    /// <summary>
    /// settings.xml in the local application data folder; an existing file is put back afterwards.
    /// </summary>
    public class AppSettingsTests : IDisposable
    {
        private readonly string _file = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DA-HelpCreator", "settings.xml");
        /// <summary>
        /// The earlier file content, or null when there was no file.
        /// </summary>
        private readonly string _saved;

        public AppSettingsTests()
        {
            if (File.Exists(_file))
            {
                _saved = File.ReadAllText(_file);
                File.Delete(_file);
            }
        }

        public void Dispose()
        {
            // File.Delete does not throw for a missing file. Lang is static, and both tests change
            // it, so it is set back to "en".
            File.Delete(_file);
            if (_saved != null)
            {
                File.WriteAllText(_file, _saved);
            }
            AppSettings.Lang = "en";
        }

        [Fact]
        public void LoadCreatesTheFileWithTheDefaults()
        {
            // With no file present, Load writes one with the defaults and loads them.
            AppSettings.Load();

            Assert.True(File.Exists(_file));
            Assert.Contains("<WindowWidth>1055</WindowWidth>", File.ReadAllText(_file));
            Assert.Equal("undef", AppSettings.Lang);
            Assert.Equal(1055, AppSettings.WindowWidth);
            Assert.Equal(848, AppSettings.WindowHeight);
            Assert.True(AppSettings.AutoUpdate);
            Assert.False(AppSettings.FtpDetails);
        }

        [Fact]
        public void SavedValuesAreLoadedAndResetDefaultsRestoresThem()
        {
            AppSettings.Lang = "de";
            AppSettings.WindowWidth = 800;
            AppSettings.EditorSplitter = 100;
            AppSettings.FtpDetails = true;
            AppSettings.OpenSiteAfterUpload = false;
            // Saves, then changes the values in memory, so the asserts after Load can only pass if
            // the values were read back from the file.
            AppSettings.Save();
            AppSettings.Lang = "en";
            AppSettings.WindowWidth = 1;
            AppSettings.FtpDetails = false;

            AppSettings.Load();
            Assert.Equal("de", AppSettings.Lang);
            Assert.Equal(800, AppSettings.WindowWidth);
            Assert.Equal(100, AppSettings.EditorSplitter);
            Assert.True(AppSettings.FtpDetails);
            Assert.False(AppSettings.OpenSiteAfterUpload);

            // ResetDefaults sets Reset. After the next Load the window, splitter and FTP values
            // are the defaults again, but Lang keeps "de".
            AppSettings.ResetDefaults();
            Assert.True(AppSettings.Reset);
            AppSettings.Load();
            Assert.Equal(1055, AppSettings.WindowWidth);
            Assert.Equal(243, AppSettings.EditorSplitter);
            Assert.False(AppSettings.FtpDetails);
            Assert.True(AppSettings.OpenSiteAfterUpload);
            Assert.Equal("de", AppSettings.Lang);
        }
    }
}
